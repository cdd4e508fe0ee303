/*
 * Loads the Game scene asynchronously on start, holding activation until loading reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootManager : MonoBehaviour
{
    public RectTransform LoadingBar;
    Rect _OriginalLoadingBarRect;

    void Awake()
    {
    }

    void Start()
    {
        StartGame();
    }

    public void StartGame()
    {
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        AsyncOperation load = SceneManager.LoadSceneAsync("Game");
        load.allowSceneActivation = false;
        while (!load.isDone)
        {
            // While activation is held, Unity reports progress no higher than 0.9, so this is the
            // point where only activation remains.
            if (load.progress >= 0.9f)
            {
                load.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
