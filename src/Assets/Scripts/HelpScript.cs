/*
 * Drives an eight-page help panel laid out side by side in a horizontal ScrollRect. DefaultHelp
 * resets to page 1 and fills the page counter, the heading and eight title/content pairs from the
 * Translate1 string tables. ScrollLeft and ScrollRight move one page at a time, shifting the
 * scroll position and updating the page label. They also switch the arrow buttons on or off at the
 * first and last pages. DefaultHelp must run first, since it sets the page number and button
 * states the scroll methods build on.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpScript : MonoBehaviour {

  public ScrollRect scroll;
  public AudioSource click;
  public Text pages;
  public Text title;
  public Text title1;
  public Text title2;
  public Text title3;
  public Text title4;
  public Text title5;
  public Text title6;
  public Text title7;
  public Text title8;
  public Text content1;
  public Text content2;
  public Text content3;
  public Text content4;
  public Text content5;
  public Text content6;
  public Text content7;
  public Text content8;
  public Translate1 translate;

  public Button left;
  public Button right;

  /// <summary>
  /// Current page, 1 to 8; page n sits at scroll position (n-1)*0.143.
  /// </summary>
  int pageno;

  /// <summary>
  /// Pair k (1 to 8) reads helpdata[2k+1] and helpdata[2k+2], so for example pair 8 uses indices 17
  /// and 18.
  /// </summary>
  public void DefaultHelp () {
    pageno = 1;
    left.enabled = false;
    right.enabled = true;
    scroll.horizontalNormalizedPosition = 0;

    title.text = translate.langdata[4];
    // Label is helpdata[1] + ": " + page + " " + helpdata[2] + " 8", with the total of eight pages
    // fixed.
    pages.text = translate.helpdata[1] + ": " + pageno.ToString () + " " + translate.helpdata[2] + " 8";

    title1.text = translate.helpdata[3];
    content1.text = translate.helpdata[4];

    title2.text = translate.helpdata[5];
    content2.text = translate.helpdata[6];
    
    title3.text = translate.helpdata[7];
    content3.text = translate.helpdata[8];
    
    title4.text = translate.helpdata[9];
    content4.text = translate.helpdata[10];
    
    title5.text = translate.helpdata[11];
    content5.text = translate.helpdata[12];
    
    title6.text = translate.helpdata[13];
    content6.text = translate.helpdata[14];
    
    title7.text = translate.helpdata[15];
    content7.text = translate.helpdata[16];
    
    title8.text = translate.helpdata[17];
    content8.text = translate.helpdata[18];

  }

  public void ScrollLeft () {
    click.Play ();
    // Leaving page 2 lands on page 1, so left is switched off; any other step left re-enables
    // right, e.g. coming back from page 8.
    if (pageno == 2) {
      pageno--;
      left.enabled = false;
      // One page step: seven steps take the position from 0 to 1.001.
      scroll.horizontalNormalizedPosition -= 0.143f;
      pages.text = translate.helpdata[1] + ": " + pageno.ToString () + " " + translate.helpdata[2] + " 8";
    } else {
      pageno--;
      right.enabled = true;
      scroll.horizontalNormalizedPosition -= 0.143f;
      pages.text = translate.helpdata[1] + ": " + pageno.ToString () + " " + translate.helpdata[2] + " 8";
    }
  }

  public void ScrollRight () {
    click.Play ();
    // There is no bound check here; going past page 8 is prevented only by right being switched
    // off when page 7 steps to 8.
    if (pageno == 7) {
      pageno++;
      right.enabled = false;
      scroll.horizontalNormalizedPosition += 0.143f;
      pages.text = translate.helpdata[1] + ": " + pageno.ToString () + " " + translate.helpdata[2] + " 8";
    } else {
      pageno++;
      left.enabled = true;
      scroll.horizontalNormalizedPosition += 0.143f;
      pages.text = translate.helpdata[1] + ": " + pageno.ToString () + " " + translate.helpdata[2] + " 8";
    }
  }
}
