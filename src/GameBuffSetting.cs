/*
 * Runs one timed buff on the player plane. Each frame it counts down, and at zero it removes
 * itself from the plane's allBuff list, undoes the plane effect tied to its kind and destroys its
 * own object. RemoveBuff ends the buff early and also destroys its tip widget. CreateBuffUI builds
 * or reuses that widget and fills it with an icon, a label and the time left.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// buff
/// </summary>
public class GameBuffSetting : MonoBehaviour {
    //buff_type
    public PropAddBuff propAddBuff;
    //buff_time
    public float buffLastTime;
    //buff_Tip
    public PropTipUISetting buffTipUI;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The timer drops by frame time, so a buff given zero or less time ends on its first
        // frame.
        buffLastTime -= Time.deltaTime;
        if (buffLastTime <= 0) {
            GameMain.instance.aipPlane.allBuff.Remove(this);
            // Both plane upgrades revert to SmallAirplane; the other kinds have nothing to undo
            // here.
            if (propAddBuff == PropAddBuff.HighAirplaneBuff || propAddBuff == PropAddBuff.MiddleAirplaneBuff) {
                GameMain.instance.aipPlane.SetCurrentAirPlane(AirplaneKind.SmallAirplane);
            } else if(propAddBuff == PropAddBuff.TwinAirplaneBuff) {
                if (GameMain.instance.aipPlane.twinAirplane) {
                    Destroy(GameMain.instance.aipPlane.twinAirplane.gameObject);
                    // Clearing the reference after the destroy makes later checks see that no twin
                    // is left.
                    GameMain.instance.aipPlane.twinAirplane = null;
                }
            }
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// 移除buff
    /// </summary>
    public void RemoveBuff() {
        GameMain.instance.aipPlane.allBuff.Remove(this);
        // buffTipUI must already be set, for example by CreateBuffUI, before this call.
        Destroy(buffTipUI.gameObject);
        Destroy(this.gameObject);
    }

    public void CreateBuffUI() {
        // An existing tip is reused, so calling again refreshes it rather than adding a second
        // one.
        if (buffTipUI == null) {
            buffTipUI = Instantiate(UIManager.instance.propTipPrefab);
            buffTipUI.transform.SetParent(UIManager.instance.propTipParent.transform);
            // Scale and position are reset because SetParent keeps the world transform.
            buffTipUI.transform.localScale = UIManager.instance.propTipPrefab.transform.localScale;
            buffTipUI.transform.localPosition = Vector3.zero;
        }

        // A kind not listed keeps icon 0 and an empty label.
        int index = 0;
        string decsStr = "";
        switch (propAddBuff) {
            case PropAddBuff.VirusSlowBuff:
                decsStr = "怪物减速";
                index = 0;
                break;
            case PropAddBuff.VirusBiggerBuff:
                decsStr = "怪物变大";
                index = 1;
                break;
            case PropAddBuff.TwinAirplaneBuff:
                decsStr = "双子飞机";
                index = 2;
                break;
            case PropAddBuff.MiddleAirplaneBuff:
                decsStr = "中级飞机";
                index = 3;
                break;
            case PropAddBuff.HighAirplaneBuff:
                decsStr = "高级飞机";
                index = 4;
                break;
            case PropAddBuff.VirusWeakBuff:
                decsStr = "怪物弱化";
                index = 5;
                break;
        }
        var sprite = NumSpriteManager.instance.GetProbImage(index);
        // The current time left is passed, so a later call shows a smaller value.
        buffTipUI.SetProbTip(sprite, decsStr, buffLastTime);
    }
}
