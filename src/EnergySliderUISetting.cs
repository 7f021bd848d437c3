/*
 * Tracks super bubble energy as a count toward totalValue and animates a fill bar and a head icon
 * toward that ratio every frame. SetEnergySlider adds one unit per call; once full, it shows the
 * ready effect and either a mouth prompt (face mode) or a pulsing super bubble button.
 * ResetEnergySlider, called when a super bubble fires, clears the count and restores all of that
 * UI at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergySliderUISetting : MonoBehaviour {
	#region Static
	/// <summary>
	/// 总容量值
	/// </summary>
	public int totalValue = 20;
	#endregion

	#region NonStatic
	public Image energySliderUI;
	public Image headUI;
	public GameObject mouthTipUI;

    public GameObject effect;
    void Start () {
	}

	// 当前值
	private int currValue;
	// 目标值
	private float targetValue;
	void Update () {
		// Closes half the gap each frame; the mask covers the unfilled part, and the head moves
		// between y -240 (empty) and 223 (full), e.g. fill 0.5 gives -8.5.
		energySliderUI.fillAmount = Mathf.Lerp(energySliderUI.fillAmount , targetValue , 0.5f);
        superBubbleMaskUI.fillAmount = 1 - energySliderUI.fillAmount;
		var pos = headUI.transform.localPosition;
		headUI.transform.localPosition = Vector3.Lerp(headUI.transform.localPosition , new Vector3(pos.x , Mathf.Lerp(-240 , 223f , energySliderUI.fillAmount), pos.z) , 0.5f);
	}
	/// <summary>
	/// 控制能量进度和头像
	/// </summary>
	public void SetEnergySlider()
	{
		this.currValue++;
		// With totalValue 20 each call adds 0.05; the ratio is capped at 1 while currValue keeps
		// counting.
		this.targetValue = (float)currValue / totalValue;
		targetValue = targetValue > 1 ? 1 : targetValue;

		// 满了
		if (targetValue >= 1)
		{
            effect.gameObject.SetActive(true);
            #region 超级泡泡弹出阶段
            if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
            {
                UIManager.instance.airplaneLineUI.SetMoutCircleUIActive();
                // The prompt appears once until ResetMouthTip clears isShowMouthTip.
                if (!isShowMouthTip && !mouthTipUI.gameObject.activeInHierarchy)
                {
                    mouthTipUI.gameObject.SetActive(true);
                    iTween.ScaleFrom(mouthTipUI.gameObject, Vector3.zero , 0.8f);
                    isShowMouthTip = true;
                }
            }else
            {
                superBubbleMaskUI.gameObject.SetActive(false);
                // Starts the ping-pong pulse only if the button has no iTween yet, so repeated
                // calls while full add no further tweens.
                if (this.superBubbleBtnUI.GetComponent<iTween>() == null)
                {
                    iTween.ScaleTo(superBubbleBtnUI.gameObject , iTween.Hash(
                        "scale" , Vector3.one * 0.7f,
                        "time" , 0.35f,
                        "easetype" , iTween.EaseType.linear,
                        "looptype" , iTween.LoopType.pingPong));
                }
            }
            #endregion
        }
	}
    public Button superBubbleBtnUI;
    public Image superBubbleMaskUI;
    /// <summary>
    /// 重置能量
    /// </summary>
    public void ResetEnergySlider()
    {
        currValue = 0;
        targetValue = 0;
        energySliderUI.fillAmount = 0;
        var pos = headUI.transform.localPosition;
        headUI.transform.localPosition = new Vector3(pos.x, -240, pos.z);
        SetMouthTipActive(false);
        UIManager.instance.airplaneLineUI.SetMoutCircleUINormal();
        effect.gameObject.SetActive(false);
        superBubbleMaskUI.gameObject.SetActive(true);
        superBubbleMaskUI.fillAmount = 1f;
        iTween.Stop(superBubbleBtnUI.gameObject);
        // Restores the button's resting scale after its pulse is stopped.
        superBubbleBtnUI.transform.localScale = Vector3.one * 0.5679559f;
    }

    public bool IsEnergySliderFull()
    {
        // True once the capped ratio reaches 1.
        return targetValue >= 1;
    }

    bool isShowMouthTip = false;
    public void ResetMouthTip()
    {
        isShowMouthTip = false;
    }
    private void SetMouthTipActive(bool active)
    {
        mouthTipUI.gameObject.SetActive(active);
    }
	#endregion
}
