/*
 * Waits for the video-ad finish callback, then returns to GameMenu whatever result string it
 * received.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSaveVideoMain : MonoBehaviour {
    bool isPlayAdFinish;

    void Start() {

    }

    void Update() {
        // The callback only sets a flag. Update starts the scene load and clears the flag, so the
        // load runs once.
        if (isPlayAdFinish) {
            StartCoroutine(LoadScene("GameMenu"));
            isPlayAdFinish = false;
        }
    }

    /// <summary>
    /// 保存视频广告播放完毕的回调
    /// </summary>
    /// <param name="result"></param>
    void SaveVideoAdPlayFinish(string result) {
        // The result is only logged, so success and failure both lead back to the menu.
        Debug.Log("保存视频广告_播放完毕接收到的数据:" + result + ",0表示失败，1表示成功");
        isPlayAdFinish = true;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <param name="delay">延时加载</param>
    IEnumerator LoadScene(string sceneName, float delay = 0.0f) {
        yield return new WaitForSeconds(delay);

        SceneManager.LoadScene(sceneName);
    }
}
