/*
 * Once login succeeds, sends a heartbeat POST for this device to the game server at a fixed
 * interval. GameBeginMain.ParseLoginData calls SetHeartbeatBagBegin, which sets isStart and arms
 * the timer. Update then starts PlayerHeartbeatBag whenever the timer runs out and re-arms it, so
 * with the default timeGap of 60 a request goes out about every 60 seconds. The object survives
 * scene loads, so the heartbeat continues into the menu and game scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GameHeartbeatBag : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; login code reaches this component through it.
    /// </summary>
    public static GameHeartbeatBag instance;
    /// <summary>
    /// 计时器
    /// </summary>
    Cp_Timer timer = new Cp_Timer();
    /// <summary>
    /// 发包的时间间隔
    /// </summary>
    public float timeGap = 60;

    /// <summary>
    /// Stays false until SetHeartbeatBagBegin, so Update sends nothing before login has succeeded.
    /// </summary>
    bool isStart = false;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (isStart)
        {
            if (timer.IsTimeOut())
            {
                StartCoroutine(PlayerHeartbeatBag());
                // The timer is re-armed as soon as the request starts, not when the reply arrives,
                // so a slow reply does not delay the next beat.
                timer.Set(timeGap);
            }
        }
    }

    /// <summary>
    /// 玩家心跳封包
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayerHeartbeatBag(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        WWWForm postForm = new WWWForm();
        postForm.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        // Carries the same device code and game_type fields as the login request, so the server
        // can match the heartbeat to the logged-in device.
        postForm.AddField("game_type", 1);

        WWW www = new WWW("http://" + GameHelp.url + "/api/playerHeartbeat", postForm);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        //得到一次完整的数据
        yield return www;
        string receiveData;
        // A network error opens a tip whose only button quits the application; a successful reply
        // is only logged and never parsed.
        if (www.error != null)
        {
            receiveData = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit);
            Debug.Log("玩家在线心跳接口：网络无效, 请验查系统网络");
        }
        else
        {
            receiveData = www.text;
            Debug.Log("玩家在线心跳接口receive: " + receiveData);
        }
        if (www != null)
        {
            www.Dispose();
        }
    }

    public void SetHeartbeatBagBegin()
    {
        isStart = true;
        timer.Set(timeGap);
    }
}
