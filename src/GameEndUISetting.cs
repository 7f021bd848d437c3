/*
 * Drives the end-of-level UI in level mode. It has a success panel showing the coins won and the
 * previous, current and next level numbers as digit sprites. It also has a revive panel with a
 * countdown, and win and defeat effects. ShowRelifePanel sets the countdown and
 * SetRelifeCountdownTime(true) starts it. After that, Update lowers the time and redraws its
 * sprite each frame until it reaches zero. HideWaitPanel and HideResultEffect clear the panels and
 * the effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndUISetting : MonoBehaviour {

    [Header("闯关模式胜利获取金币面板")]
    public GameObject getCoinPanel;
    /// <summary>
    /// Each digit list is read at slots 0, 1 and 2 for hundreds, tens and ones, so it needs at
    /// least three images.
    /// </summary>
    public Image[] preLevelList;
    public Image[] currLevelList;
    public Image[] nextLevelList;
    public GameObject preLevelPanel;
    public GameObject nextLevelPanel;
    public Text getCoinText;
    public Image leftIcon;
    public Image rightIcon;

    [Header("闯关模式失败等待复活面板")]
    public GameObject relifePanel;
    public Image relifeTime;

    /// <summary>
    /// Gates the countdown in Update, so the time only drops while this is true.
    /// </summary>
    private bool isShowRelifePanel;
    [HideInInspector]
    public float relifeLastTime;

    [Header("胜利失败特效")]
    public GameObject winEffect;
    public GameObject defeatEffect;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (isShowRelifePanel) {
            relifeLastTime -= Time.deltaTime;
            // On the frame the time passes zero, the flag is cleared but the sprite is still
            // updated once.
            if (relifeLastTime <= 0) {
                isShowRelifePanel = false;
            }
            // The cast truncates toward zero, so 2.7 shows 2 and -0.02 shows 0.
            SetFailPanel((int)relifeLastTime);
        }
    }

    /// <summary>
    /// 闯关模式成功
    /// </summary>
    /// <param name="currLevel"></param>
    /// <param name="coinCount"></param>
    public void SetSuccessPanel(int currLevel, int coinCount) {
        getCoinPanel.gameObject.SetActive(true);
        getCoinText.text = GameHelp.GetScoreString(coinCount);
        // At level 1 or below, the previous level and left arrow are hidden, but their digits are
        // still set below.
        if (currLevel <= 1) {
            preLevelPanel.gameObject.SetActive(false);
            leftIcon.gameObject.SetActive(false);
        } else {
            preLevelPanel.gameObject.SetActive(true);
            leftIcon.gameObject.SetActive(true);
        }
        //当前关卡
        int bigNum = currLevel / 100;
        // For level 257 this gives bigNum 2, then (257 - 200) / 10 = 5, then 257 - 200 - 50 = 7.
        int middleNum = (currLevel - bigNum * 100) / 10;
        int smallNum = currLevel - bigNum * 100 - middleNum * 10;
        // Below 100 the hundreds slot is hidden and the tens slot is shown even when it is 0;
        // from 100 up all three slots show.
        if (bigNum <= 0) {
            currLevelList[0].gameObject.SetActive(false);
            currLevelList[1].gameObject.SetActive(true);
        } else {
            currLevelList[0].gameObject.SetActive(true);
            currLevelList[1].gameObject.SetActive(true);
        }
        currLevelList[2].gameObject.SetActive(true);
        currLevelList[0].sprite = NumSpriteManager.instance.GetLevelNum(bigNum);
        currLevelList[1].sprite = NumSpriteManager.instance.GetLevelNum(middleNum);
        currLevelList[2].sprite = NumSpriteManager.instance.GetLevelNum(smallNum);

        // At level 1 this is 0, so all three previous digits become 0 on a hidden panel.
        int preLevel = currLevel - 1;
        //上一个关卡
        bigNum = preLevel / 100;
        middleNum = (preLevel - bigNum * 100) / 10;
        smallNum = preLevel - bigNum * 100 - middleNum * 10;
        if (bigNum <= 0) {
            preLevelList[0].gameObject.SetActive(false);
            preLevelList[1].gameObject.SetActive(true);
        } else {
            preLevelList[0].gameObject.SetActive(true);
            preLevelList[1].gameObject.SetActive(true);
        }
        preLevelList[2].gameObject.SetActive(true);
        preLevelList[0].sprite = NumSpriteManager.instance.GetLevelNum(bigNum);
        preLevelList[1].sprite = NumSpriteManager.instance.GetLevelNum(middleNum);
        preLevelList[2].sprite = NumSpriteManager.instance.GetLevelNum(smallNum);

        int nextLevel = currLevel + 1;
        //下一个关卡
        if (currLevel + 1 > GameHelp.GetInstance().totalLevel - 1) {
            // With totalLevel 30, level 29 gives 30 > 29, which hides the next level and right
            // arrow. The digit sprites are still set after this.
            nextLevelPanel.gameObject.SetActive(false);
            rightIcon.gameObject.SetActive(false);
        } else {
            nextLevelPanel.gameObject.SetActive(true);
            rightIcon.gameObject.SetActive(true);
        }
        bigNum = nextLevel / 100;
        middleNum = (nextLevel - bigNum * 100) / 10;
        smallNum = nextLevel - bigNum * 100 - middleNum * 10;
        if (bigNum <= 0) {
            nextLevelList[0].gameObject.SetActive(false);
            nextLevelList[1].gameObject.SetActive(true);
        } else {
            nextLevelList[0].gameObject.SetActive(true);
            nextLevelList[1].gameObject.SetActive(true);
        }
        nextLevelList[2].gameObject.SetActive(true);
        nextLevelList[0].sprite = NumSpriteManager.instance.GetLevelNum(bigNum);
        nextLevelList[1].sprite = NumSpriteManager.instance.GetLevelNum(middleNum);
        nextLevelList[2].sprite = NumSpriteManager.instance.GetLevelNum(smallNum);
    }

    public void ShowRelifePanel(float totalTime) {
        // This only shows the panel and sets the time; the countdown waits for
        // SetRelifeCountdownTime(true).
        relifePanel.gameObject.SetActive(true);
        relifeLastTime = totalTime;
    }

    public void SetRelifeCountdownTime(bool active) {
        // Passing false pauses the countdown and keeps the time left, so passing true later
        // resumes from there.
        isShowRelifePanel = active;
    }

    private void SetFailPanel(int time) {
        relifeTime.sprite = NumSpriteManager.instance.GetRelifeNum(time);
    }

    public void SetResult(bool isWin) {
        // Exactly one of the two effects is left active.
        if (isWin) {
            winEffect.gameObject.SetActive(true);
            defeatEffect.gameObject.SetActive(false);
        } else {
            winEffect.gameObject.SetActive(false);
            defeatEffect.gameObject.SetActive(true);
        }
    }

    public void HideResultEffect() {
        winEffect.gameObject.SetActive(false);
        defeatEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 隐藏复活面板
    /// </summary>
    public void HideWaitPanel() {
        // Hides the coin panel as well as the revive panel; the effects stay as they are.
        getCoinPanel.gameObject.SetActive(false);
        relifePanel.gameObject.SetActive(false);
    }
}
