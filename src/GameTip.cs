using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One popup instance; its state decides which buttons show and whether it closes itself.
/// </summary>
public class GameTip : MonoBehaviour
{
    /// <summary>
    /// 当前TIP的状态
    /// </summary>
    public GameTipState tipState;
    /// <summary>
    /// TIP提示的内容
    /// </summary>
    public Text info;
    /// <summary>
    /// 确定按钮
    /// </summary>
    public GameObject sureBtn;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public GameObject exitBtn;
    /// <summary>
    /// 时间
    /// </summary>
    float durtion = 2;
    /// <summary>
    /// 计时器
    /// </summary>
    Cp_Timer timer;
    private void Start()
    {

    }
    private void Update()
    {
        // Only AutoDestory tips time out, and closing goes through ClickSureBtn so the manager
        // list is updated the same way as a click.
        if (tipState == GameTipState.AutoDestory)
        {
            if (timer.IsTimeOut())
            {
                ClickSureBtn(gameObject);
            }
        }
    }
    /// <summary>
    /// 设置信息
    /// </summary>
    public void SetInfo(string content)
    {
        info.text = content;
    }
    /// <summary>
    /// 自动销毁时间
    /// </summary>
    /// <param name="time"></param>
    public void SetDestroyTime(float time)
    {
        // Must be called before SetGameState, because the timer is armed there from the current
        // durtion.
        durtion = time;
    }
    /// <summary>
    /// 设置游戏Tip当前的状态
    /// </summary>
    public void SetGameState(GameTipState currState)
    {
        tipState = currState;
        if (tipState == GameTipState.ApplicateQuit)
        {
            exitBtn.gameObject.SetActive(true);
            sureBtn.gameObject.SetActive(false);
        }
        else
        {
            exitBtn.gameObject.SetActive(false);
            // A Normal tip stays until its sure button is clicked; an AutoDestory tip has no button.
            sureBtn.gameObject.SetActive(tipState == GameTipState.Normal);
        }

        if (tipState == GameTipState.AutoDestory)
        {
            // The timer is created only here; Update reads it only in the AutoDestory state, so
            // other states never touch it.
            timer = new Cp_Timer();
            timer.Set(durtion);
        }
    }

    /// <summary>
    /// 点击确定按钮
    /// </summary>
    /// <param name="tip"></param>
    public void ClickSureBtn(GameObject tip)
    {
        switch (tipState)
        {
            case GameTipState.Normal:

                break;
            case GameTipState.ApplicateQuit:
                // Quits the app; the destroy below still runs when Quit returns without ending the
                // process, as in the editor.
                Application.Quit();
                break;
        }
        Destroy(tip);
        GameTipManager.instance.gameTipList.Remove(this);

    }

}
