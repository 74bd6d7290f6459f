/*
 * Pressing K renders the assigned camera into an offscreen texture of resWidth by resHeight
 * pixels. The pixels are encoded as PNG and written to a screenshots folder under the data path.
 */
using UnityEngine;

public class HiResScreenShots : MonoBehaviour {
  public int resWidth = 3300;
  public int resHeight = 2550;
  public Camera maincamera;

  public static string ScreenShotName(int width, int height) {
    // The name holds only the day and time to the second, so two shots in the same second
    // overwrite each other.
    return string.Format("{0}/screenshots/screen_{1}.png", Application.dataPath, System.DateTime.Now.ToString("dd_HH-mm-ss"));
  }

  void LateUpdate () {

    if (Input.GetKeyDown("k"))
    {
      RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
      maincamera.targetTexture = rt;
      Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
      maincamera.Render();

      // ReadPixels copies from the active render texture, so rt must be active before that call.
      RenderTexture.active = rt;
      screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

      // Detaching the texture sends the camera back to the screen before rt is destroyed.
      maincamera.targetTexture = null;
      RenderTexture.active = null;
      Destroy(rt);

      byte[] bytes = screenShot.EncodeToPNG();
      Destroy(screenShot);
      string filename = ScreenShotName(resWidth, resHeight);
      System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
      System.IO.File.WriteAllBytes(filename, bytes);
      Debug.Log(string.Format("Took screenshot to: {0}", filename));
    }
  }
}
