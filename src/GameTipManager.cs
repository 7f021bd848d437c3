/*
 * Creates popup tips from a prefab and tracks the live ones in gameTipList. ShowTipDetail
 * instantiates the prefab, passes the text, lifetime and state to its GameTip, sizes the second
 * child for the screen type, and plays a scale-in on it. A GameTip removes itself from the list
 * when it closes, and Update drops any entry whose object was destroyed another way.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTipManager : MonoBehaviour
{
    public static GameTipManager instance;
    /// <summary>
    /// 提示预制
    /// </summary>
    public GameTip tipPrefab;
    /// <summary>
    /// 提示组
    /// </summary>
    public List<GameTip> gameTipList = new List<GameTip>();


    private void Awake()
    {
        instance = this;
        // Persists across scenes, so login and heartbeat errors can show tips through instance in
        // any scene.
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        
    }
    private void Update()
    {

        for (int i = 0; i < gameTipList.Count; i++)
        {
            if(gameTipList[i] == null)
            {
                gameTipList.RemoveAt(i);
                // Returning right after RemoveAt removes at most one dead entry per frame and
                // keeps the loop from running on with shifted indices.
                return;
            }
        }
    }
    /// <summary>
    /// 显示游戏tip
    /// </summary>
    /// <param name="tipText"></param>
    /// <param name="destroyTime"></param>
    public void ShowTipDetail(string tipText,GameTipState tipState = GameTipState.Normal, float destroyTime = 2)
    {
        GameObject marchTip = GameObject.Instantiate(tipPrefab.gameObject);
        marchTip.transform.localScale = Vector3.one;
        GameTip targetGameTIp = marchTip.GetComponent<GameTip>();

        if (targetGameTIp)
        {
            targetGameTIp.SetInfo(tipText);
            // The lifetime must be set before the state, because SetGameState arms the AutoDestory
            // timer with the stored duration; in the other order the default of 2 would apply.
            targetGameTIp.SetDestroyTime(destroyTime);
            targetGameTIp.SetGameState(tipState);
            gameTipList.Add(targetGameTIp);
        }
        if (GameHelp.GetInstance().currScreenResolution == ScreenResolution.IphoneX_18x39)
        {
            // On 18x39 screens the panel is drawn at 0.85 scale; the prefab must have at least two
            // children.
            marchTip.transform.GetChild(1).localScale = Vector3.one * 0.85f;
        }
        else
        {
            marchTip.transform.GetChild(1).localScale = Vector3.one;
        }
        // ScaleFrom grows the panel from zero to the scale set above over 0.5 seconds, with an
        // elastic ease.
        iTween.ScaleFrom(marchTip.transform.GetChild(1).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
    }
}
