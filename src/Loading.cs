/*
 * Reads the build index to open from the PlayerPrefs key "sceneToLoad", falling back to 1, and
 * loads that scene directly in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    private int sceneNum;
    public Animator CrossFadeAnimator;
    public Animator finnAnimator;

    // Start is called before the first frame update
    void Start()
    {
        sceneNum = PlayerPrefs.GetInt("sceneToLoad", 1);
        SceneManager.LoadScene(sceneNum);
    }

    /// <summary>
    /// Loads the same scene asynchronously, logging progress each frame. Unity holds progress at
    /// 0.9 while activation is off, so reaching 0.9 turns activation on and lets the load finish.
    /// </summary>
    IEnumerator LoadSceneAsync()
    {
        sceneNum = PlayerPrefs.GetInt("sceneToLoad", 1);
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneNum);

        asyncOperation.allowSceneActivation = false;

        while(!asyncOperation.isDone)
        {
            Debug.Log("Loading progress: " + (asyncOperation.progress * 100) + "%");

            if (asyncOperation.progress >= 0.9f)
            {
                asyncOperation.allowSceneActivation = true;
            }

            yield return null;
        }

        OnSceneLoaded();
    }

    void OnSceneLoaded()
    {
        Debug.Log("Scene loaded!");
    }

}
