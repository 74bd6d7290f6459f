/*
 * Loads the MainMenu scene in the background while a timed counter on the percents label climbs to
 * 100, then lets the scene activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingMain : MonoBehaviour {

    public Text percents;
    int progress;

    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        StartCoroutine(StartGame());
    }
	
    //Асинхронная загрузка
    IEnumerator StartGame()
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("MainMenu");
        
        asyncOperation.allowSceneActivation = false; //Запрет на активацию после полной загрузки

        while (true)
        {
            // The counter follows the timer rather than asyncOperation.progress: twenty steps of
            // 5, one every 0.02 s, reach 100 after about 0.4 s.
            progress += 5;
            percents.text = progress + " %";
            yield return new WaitForSeconds(0.02f);
            if (progress >= 100)
            {
                asyncOperation.allowSceneActivation = true;
                break;
            }
        }

        yield return null;
    }

}
