/*
 * Loads the next scene in the background while a fill bar eases toward the load progress. The
 * scene switches only after the bar reaches full. Start begins the load before the first Update,
 * so async is already set when Update reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoadingMain : MonoBehaviour
{
    private AsyncOperation async;
    public Image slider;
    private float targetValue;
    public Text progressText;

    public string nextSceneName;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GameLoad(nextSceneName));
    }

    // Update is called once per frame
    void Update()
    {
        targetValue = async.progress;
        // With activation held back, Unity's progress stops at 0.9, so 0.9 is taken to mean
        // finished.
        if (async.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }
        if (targetValue != slider.fillAmount)
        {
            // Moves about half of deltaTime of the gap each frame, then snaps once within 0.01, so
            // the bar can reach exactly 1.
            slider.fillAmount = Mathf.Lerp(slider.fillAmount, targetValue, Time.deltaTime * 0.5f);
            if (Mathf.Abs(slider.fillAmount - targetValue) < 0.01f)
            {
                slider.fillAmount = targetValue;
            }
        }
        progressText.text = "加载中... " + (slider.fillAmount * 100).ToString("f0") + "%(此过程不消耗流量)";

        if (slider.fillAmount >= 1.0f)
        {
            async.allowSceneActivation = true;
        }
    }

    public IEnumerator GameLoad(string sceneName)
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;
        slider.fillAmount = async.progress;
        yield return async;
    }
}
