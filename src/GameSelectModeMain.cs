/*
 * Lets the player choose the operation mode, which the notes give as 1 for level mode and 2 for
 * challenge. Choosing the mode GameHelp already holds goes straight back to GameMenu. Choosing
 * another shows a loading mask and posts the device identifier and mode to the server's
 * updatePlayerOperation endpoint. Only a reply with code "0" stores the new mode in GameHelp. The
 * screen then loads GameLoading if isStartGameNoSetMode is set, or GameMenu otherwise. A network
 * error or a non-zero code shows a quit tip and leaves the mask visible.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSelectModeMain : MonoBehaviour {
    public GameObject loadingMask;                                  // 加载遮罩
    public List<Button> modeBtnList;                                // 模式按钮列表   

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 点击"闯关模式/挑战赛模式"按钮
    /// </summary>
    /// <param name="index"></param>
    public void ClickModeBtn(int index) {
        // index is 1-based and the list is 0-based, so mode 1 uses modeBtnList[0]. The button
        // image is shown and punch-scaled as feedback.
        modeBtnList[index - 1].image.enabled = true;
        iTween.PunchScale(modeBtnList[index - 1].gameObject, Vector3.one * 0.5f, 0.5f);

        // The cast means PlayGameMode values must match the button numbers.
        if (GameHelp.GetInstance().currPlayGameMode == (PlayGameMode)index) {
            StartCoroutine(LoadScene("GameMenu"));
        } else {
            StartCoroutine(UpdatePlayGameMode(index));              // 修改当前(操作)模式
        }
    }

    /// <summary>
    /// 修改当前 (操作)游戏模式
    /// </summary>
    /// <param name="type">切换的模式类型 1:闯关模式, 2挑战赛</param>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator UpdatePlayGameMode(int type, float delay = 0.0f) {
        loadingMask.gameObject.SetActive(true);
        yield return new WaitForSeconds(delay);

        WWWForm postForm = new WWWForm();

        postForm.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        postForm.AddField("operation_type", type);

        WWW www = new WWW("http://" + GameHelp.url + "/api/updatePlayerOperation", postForm);
        while (!www.isDone) {
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        string msg;
        if (www.error != null) {
            msg = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2.0f);
            Debug.Log("修改操作方式接口：网络无效, 请验查系统网络");
        } else {
            msg = www.text;
            Debug.Log("修改操作方式接口receive: " + msg);
            JsonData data = JsonMapper.ToObject(msg);

            if (data["code"].ToString() != "0") {
                Debug.Log("修改操作方式接口：" + data["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(data["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2.0f);
            } else {
                // The local mode changes only after the server has accepted it.
                GameHelp.GetInstance().currPlayGameMode = (PlayGameMode)type;
                Debug.Log("当前游戏模式:" + GameHelp.GetInstance().currPlayGameMode);
                loadingMask.gameObject.SetActive(false);

                //  加载场景
                if (GameHelp.GetInstance().isStartGameNoSetMode) {
                    StartCoroutine(LoadScene("GameLoading"));
                } else {
                    StartCoroutine(LoadScene("GameMenu"));
                }
            }
        }
        if (www != null)
            www.Dispose();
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
