/*
 * Toggles Android screen recording through methods on the current Unity activity and stops each
 * recording after screenShotLastTime. ClickScreenShotBtn either starts StartRecordingDetail or
 * calls StopRecording, depending on currScreenShot. The coroutine checks canRecord, requests
 * microphone and then storage-write permission, and calls startRecording. It then swaps the button
 * sprite, shows the game-name UI and arms screenShotTimer. Update stops the recording when that
 * timer runs out. OnApplicationPause drives isShowAndroidPanel, which tells the coroutine when a
 * permission dialog has closed. debugStringList collects a message for each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;
public class ScreenRecordingMain : MonoBehaviour
{
    public static ScreenRecordingMain instance;
    /// <summary>
    /// 录屏按钮的图片
    /// </summary>
    public Sprite[] screenShotSprite;

    /// <summary>
    /// 录屏的时间
    /// </summary>
    public float screenShotLastTime = 60;
    /// <summary>
    /// 录屏计时器
    /// </summary>
    Cp_Timer screenShotTimer = new Cp_Timer();
    /// <summary>
    /// 录屏状态
    /// </summary>
    public enum ScreenShotState
    {
        /// <summary>
        /// The starting state, before any recording.
        /// </summary>
        Null = 0,
        /// <summary>
        /// Only this state counts as recording, both for Update's timeout check and for the button
        /// toggle.
        /// </summary>
        BeginScreenShot = 1,
        /// <summary>
        /// Set after stopping; a click in this state starts a new recording, the same as Null.
        /// </summary>
        EndScreenShot = 2
    }
    [HideInInspector]
    public ScreenShotState currScreenShot = ScreenShotState.Null;
    /// <summary>
    /// 显示Android的面板
    /// </summary>
    private bool isShowAndroidPanel = true;
    /// <summary>
    /// 调试字符
    /// </summary>
    List<string> debugStringList = new List<string>();
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The first debug entry is the device identifier.
        debugStringList.Add(GameHelp.deviceUniqueIdentifier + "\n");
    }
    private void Update()
    {
       //判断录制槽是否超出
        if(currScreenShot == ScreenShotState.BeginScreenShot)
        {
            // When the time limit runs out, the recording is stopped the same way as a second
            // button click.
            if(screenShotTimer.IsTimeOut())
            {
                StopRecording();                
            }
        }
    }
    /// <summary>
    /// 录屏操作
    /// </summary>
    public void ClickScreenShotBtn()
    {
        if (currScreenShot != ScreenShotState.BeginScreenShot)
        {
            StartRecording();
        }
        else
        {
            StopRecording();
        }
    }
    /// <summary>
    /// 开始录屏
    /// </summary>
    void StartRecording()
    {
        Debug.Log("准备开始录屏");
        StartCoroutine(StartRecordingDetail());
    }
    IEnumerator StartRecordingDetail()
    {
        debugStringList.Add("点击录屏按钮" + "\n");

        // A false result from canRecord shows an auto-closing tip and ends the coroutine without
        // changing any state.
        if (!AndroidIsCanRecord())
        {
            //This Android version is too low
            GameTipManager.instance.ShowTipDetail("Android设备不支持录屏", GameTipState.AutoDestory);
            yield break;
        }
        debugStringList.Add("Android设备可以录屏" + "\n");

        if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
        {
            debugStringList.Add("Android没有麦克风权限，请求中..." + "\n");
            // Set to true before the request, so the wait loop below exits only after
            // OnApplicationPause(false) clears the flag when the app resumes from the system
            // dialog.
            isShowAndroidPanel = true;
            Permission.RequestUserPermission(Permission.Microphone);

            debugStringList.Add("Android等待麦克风权限" + "\n");
            while (true)
            {
                if (isShowAndroidPanel == false)
                {
                    debugStringList.Add("Android用户确认麦克风权限" + "\n");
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            // Permission is checked again after the dialog. A refusal ends the coroutine with only
            // a debug entry and no tip.
            if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
            {
                debugStringList.Add("Android用户选择了不允许麦克风权限" + "\n");
                yield break;
            }
        }

        // Storage-write permission is requested only after the microphone permission is granted,
        // using the same pause/resume wait.
        if (!Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite))
        {
            debugStringList.Add("Android没有写入权限，请求中..." + "\n");
            isShowAndroidPanel = true;
            Permission.RequestUserPermission(Permission.ExternalStorageWrite);

            debugStringList.Add("Android等待写入权限" + "\n");
            while (true)
            {
                if (isShowAndroidPanel == false)
                {
                    debugStringList.Add("Android用户确认写入权限" + "\n");
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            if (!Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite))
            {
                debugStringList.Add("Android用户选择了不允许写入权限" + "\n");
                yield break;
            }
        }
        
        debugStringList.Add("Android已经获得了麦克风、写入权限" + "\n");

        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The activity must provide startRecording, stopRecording and canRecord; all three are
            // called by name.
            jo.Call( "startRecording");
            
            // The UI, timer and state change only if the Java call returns without an exception;
            // otherwise an error tip is shown and the state stays as it was.
            UIManager.instance.SetScreenShotTexture(screenShotSprite[1]);
            UIManager.instance.SetGameNameUIActive(true);
            screenShotTimer.Set(screenShotLastTime);

            currScreenShot = ScreenShotState.BeginScreenShot;
            debugStringList.Add("Android录屏成功" + "\n");
        }
        catch (System.Exception)
        {
            GameTipManager.instance.ShowTipDetail("Android录屏错误", GameTipState.AutoDestory);
        }

    }

    /// <summary>
    /// 关闭录屏
    /// </summary>
    void StopRecording()
    {
        Debug.Log("准备结束录屏");
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("stopRecording");
        }
        catch (System.Exception)
        {

            GameTipManager.instance.ShowTipDetail("Android录屏错误", GameTipState.AutoDestory);
        }
        // Runs whether or not the Java call threw, so the state always becomes EndScreenShot and
        // the idle sprite comes back.
        debugStringList.Add("Android结束录屏成功" + "\n");

        currScreenShot = ScreenShotState.EndScreenShot;
        UIManager.instance.SetScreenShotTexture(screenShotSprite[0]);
        UIManager.instance.SetGameNameUIActive(false);
        // Update checks the timer only while in BeginScreenShot, and it is switched off here as
        // well.
        screenShotTimer.SetEnable(false);
    }



    void StartRecordingCallBack(string result)
    {
        Debug.Log("IOS开始录屏_接收到的数据:" + result + ",1表示成功，其他表示失败");
        // The result "1" applies the same UI, timer and state changes as the Android success
        // branch; any other string is shown as an auto-closing tip.
        if (result == "1")
        {
            UIManager.instance.SetScreenShotTexture(screenShotSprite[1]);
            UIManager.instance.SetGameNameUIActive(true);
            screenShotTimer.Set(screenShotLastTime);

            currScreenShot = ScreenShotState.BeginScreenShot;
            Debug.Log("IOS开始录屏成功");
        }
        else
        {
            GameTipManager.instance.ShowTipDetail(result, GameTipState.AutoDestory);
        }
    }

    void StopRecordingCallBack(string result)
    {
        Debug.Log("IOS结束录屏_接收到的数据:" + result);
        // Whatever string is received is shown to the player as an auto-closing tip.
        GameTipManager.instance.ShowTipDetail(result, GameTipState.AutoDestory);
    }

    /// <summary>
    /// Android录屏是否支持
    /// </summary>
    /// <returns></returns>
    bool AndroidIsCanRecord()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo.Call<bool>("canRecord");
    }

    /// <summary>
    /// isPause is true when the app goes into the background, for example behind a permission
    /// dialog. On resume it is false, which releases the permission wait loops.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            isShowAndroidPanel = true;
            Debug.Log("程序暂停");
            debugStringList.Add("程序暂停" + "\n");
        }
        else
        {
            isShowAndroidPanel = false;
            Debug.Log("程序唤醒");
            debugStringList.Add("程序唤醒" + "\n");
        }
    }

    private void OnGUI()
    {
       
    }
}
