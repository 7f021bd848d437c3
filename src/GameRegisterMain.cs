/*
 * Runs the new-player registration screen. The player picks an avatar from GameHelp.playerImgGrop
 * and types a name, and a non-blank name enables the start button. Pressing that button sets
 * Registering, shows a loading mask and posts the device identifier, name and avatar index to the
 * server's register endpoint. A reply with code "0" is parsed into a PlayerInfo on the GameHelp
 * singleton, which then loads GameMenu and starts the heartbeat. A network error or a non-zero
 * code shows a tip asking the player to quit.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameRegisterMain : MonoBehaviour {
    public enum RegisterState {
        Ready = 0,
        Registering,
    }


    /// <summary>
    /// Set to Registering on the start press. Nothing in this class sets it back, so after that
    /// InputPlayerNameEnd no longer changes the button.
    /// </summary>
    private RegisterState currRegisterState = RegisterState.Ready;

    public Button registerBtnUI;                                // 注册按钮
    public Image playerImgUI;                                 // 玩家头像
    public InputField playerNameUI;                             // 玩家名称
    public GameObject playerImgGropUI;                              // 选择头像组

    /// <summary>
    /// Defaults to 0, so registering without touching an avatar sends the first one.
    /// </summary>
    private int selectImgIndex;                                 // 当前选中的头像序号

    public GameObject loadingMask;                                  // 加载遮罩

    // Use this for initialization
    void Start() {
        // The start button stays disabled until InputPlayerNameEnd sees a non-blank name.
        registerBtnUI.enabled = false;
        loadingMask.gameObject.SetActive(false);
        playerImgGropUI.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 点击更改玩家头像按钮（唤出选择弹窗）
    /// </summary>
    public void ClickChangePlayerImageBtn() {
        playerImgGropUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击选择头像-确认按钮
    /// </summary>
    public void ClickImageSureBtn() {
        playerImgGropUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击玩家头像选项
    /// </summary>
    /// <param name="index">第index个头像(0-5)</param>
    public void ClickOneImageBtn(int index) {
        // Valid indices are 0 to Count - 1. Any other index is logged and ignored, and the
        // previous selection stays.
        if (index < 0 || index > GameHelp.playerImgGrop.Count - 1) {
            Debug.Log("获取玩家头像编号数组越界");
            return;
        }

        selectImgIndex = index;

        var tex = GameHelp.playerImgGrop[selectImgIndex];
        // The sprite covers the whole texture, with its pivot at the bottom-left corner
        // (Vector2.zero).
        playerImgUI.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
    }

    /// <summary>
    /// 点击"开始游戏"按钮
    /// </summary>
    public void ClickRegisterBtn() {
        // The state is set before the request starts, so name edits made during the request can't
        // disable or re-enable the button.
        currRegisterState = RegisterState.Registering;
        loadingMask.gameObject.SetActive(true);
        // Channel type 7 with no delay; the parameter notes list 7 as the default for a new
        // player.
        StartCoroutine(PlayerRegister(7, 0f));

    }

    /// <summary>
    /// 输入玩家名称, 玩家可点击按钮
    /// </summary>
    public void InputPlayerNameEnd() {
        if (currRegisterState == RegisterState.Registering)
            return;

        // Trim makes a name made only of spaces count as empty, which greys out and disables the
        // button.
        if (!string.IsNullOrEmpty(playerNameUI.text.Trim())) {
            registerBtnUI.enabled = true;
            registerBtnUI.image.color = new Color(1f, 1f, 1f, 1f);
        } else {
            registerBtnUI.enabled = false;
            registerBtnUI.image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// 玩家注册
    /// </summary>
    /// <param name="channelType">渠道类型: 0PC端, 1视力表，2手机小程序，3手机APP，4大屏游戏，7新玩家默认</param>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator PlayerRegister(int channelType = 0, float delay = 0.0f) {
        yield return new WaitForSeconds(delay);

        WWWForm postForm = new WWWForm();

        postForm.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        postForm.AddField("nickname", playerNameUI.text);
        postForm.AddField("game_type", 1);
        postForm.AddField("channel_type", channelType);
        postForm.AddField("head_portrait", selectImgIndex);
        postForm.AddField("version_number", 1);

        // Plain HTTP POST to GameHelp.url plus /api/register. WWWForm sends the integer fields,
        // such as game_type 1 and version_number 1, as text.
        WWW www = new WWW("http://" + GameHelp.url + "/api/register", postForm);
        // Polls once per frame until the request finishes, so the following yield on www returns
        // at once.
        while (!www.isDone) {
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        string msg;
        // On a transport error the JSON is never parsed, and the loading mask stays visible behind
        // the tip.
        if (www.error != null) {
            msg = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2.0f);
            Debug.Log("玩家注册：网络无效, 请验查系统网络");
        } else {
            msg = www.text;
            Debug.Log("玩家注册receive: " + msg);
            JsonData data = JsonMapper.ToObject(msg);

            // The server reports success only as code "0". Any other code shows the reply's msg
            // text in a quit tip.
            if (data["code"].ToString() != "0") {
                Debug.Log("请求服务器Logo图片：" + data["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(data["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2.0f);
            } else {
                ParseRegisterData(data);
            }

        }
        if (www != null)
            www.Dispose();
    }

    /// <summary>
    /// 解析玩家注册返回的数据
    /// </summary>
    /// <param name="receiveData"></param>
    void ParseRegisterData(JsonData receiveData) {
        PlayerInfo info = new PlayerInfo();
        // Every numeric field is read as text and passed to int.Parse, so a non-numeric value
        // throws here.
        info.playerId = int.Parse(receiveData["info"]["id"].ToString());
        info.playerImgIndex = int.Parse(receiveData["info"]["head_portrait"].ToString());
        info.playerName = receiveData["info"]["nickname"].ToString();

        info.coinCount = int.Parse(receiveData["info"]["cumulative_gold_coin"].ToString());          // 累积金币
        info.gameLevel = int.Parse(receiveData["info"]["game_level"].ToString());                    // 关卡等级

        // The avatar is looked up by the index the server returns, not by selectImgIndex, so that
        // index has to be valid for GameHelp.playerImgGrop.
        info.playerImg = GameHelp.playerImgGrop[info.playerImgIndex];

        // Storing the PlayerInfo on the GameHelp singleton lets later scenes, such as level
        // select, read the same player data.
        GameHelp.GetInstance().playerInfo = info;

        // The scene load and the heartbeat both start only after a successful registration.
        StartCoroutine(LoadScene("GameMenu"));              //加载场景

        GameHeartbeatBag.instance.SetHeartbeatBagBegin();   //开启心跳
    }

    /// <summary>
    /// 保存玩家信息
    /// </summary>
    void SavePlayerInfo() {
        // Writes the current player's avatar as a PNG named after playerId inside the LocalPlayer
        // folder, then stores the id under the LocalPlayer PlayerPrefs key.
        PlayerInfo info = GameHelp.GetInstance().playerInfo;
        // EncodeToPNG needs the avatar texture to be readable.
        byte[] bytes = info.playerImg.EncodeToPNG();

        string filePath = GameHelp.GetFilePath("LocalPlayer");
        string playerPath = "/" + info.playerId + ".png";
        // The folder is created on the first save, because WriteAllBytes fails if the directory
        // does not exist.
        if (!Directory.Exists(filePath)) {
            Directory.CreateDirectory(filePath);
        }

        File.WriteAllBytes(filePath + playerPath, bytes);
        PlayerPrefs.SetString("LocalPlayer", info.playerId.ToString());
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <param name="delay">延时加载</param>
    IEnumerator LoadScene(string sceneName, float delay = 0.0f) {
        // Waits the given delay, then loads the scene in single mode, which replaces the current
        // scene.
        yield return new WaitForSeconds(delay);

        SceneManager.LoadScene(sceneName);
    }
}
