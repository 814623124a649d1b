/*
 * Loads the GamePlay scene asynchronously when the object starts, and each frame copies the load
 * progress, from 0 to 1, onto a slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour {

    public Slider progressBar;
    AsyncOperation async;
    // Use this for initialization
    IEnumerator Start()
    {
        async = Application.LoadLevelAsync("GamePlay");
        print(async.isDone + "==========>" + async.progress);
        yield return async;
        Debug.Log("Loading complete");
    }

    void Update()
    {
        progressBar.value = async.progress;
        print("SceneLoading=======> " + async.progress);
    }
}
