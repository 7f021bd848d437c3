/*
 * Builds the level-select screen. For each level it creates a SelectLeveItem under the scroll
 * view's first child and marks it completed, current or locked against the player's gameLevel,
 * then scrolls near the current level. It also shows the highest level reached as digit sprites
 * from numList. The static instance lets items read numList and pass clicks back, and a click
 * loads GameLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSelectLevelMain : MonoBehaviour {
    /// <summary>
    /// Set in Awake so that SetLevelItem, called from Start's coroutine, can already reach numList.
    /// </summary>
    public static GameSelectLevelMain instance;
    public List<Image> maxLevelImgUI;           //完成过的最大难度的序号

    public ScrollRect levelScrollUI;            // 关卡列表UI
    public SelectLeveItem levelPrefab;          // 单个关卡预制体

    public List<Sprite> numList;                // 数字集合

    private PlayerInfo playerInfo;

    public int showLevelCount = 3;
    void Awake() {
        instance = this;
    }

    void Start() {
        playerInfo = GameHelp.GetInstance().playerInfo;

        StartCoroutine(CreateLevelItem());

        SetHistoryMaxLevel(GameHelp.GetInstance().playerInfo.gameLevel);
    }

    void Update() {

    }

    IEnumerator CreateLevelItem() {
        Transform content = levelScrollUI.transform.GetChild(0).transform;

        // Creates totalLevel - 1 items, named and numbered from 1.
        for (int i = 0; i < GameHelp.GetInstance().totalLevel - 1; i++) {

            SelectLeveItem temp = Instantiate(levelPrefab);
            temp.gameObject.SetActive(true);
            temp.name = (i + 1).ToString();
            temp.transform.SetParent(content);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;

            // Compares the zero-based index to gameLevel. For example, with gameLevel 3, levels 1
            // to 3 are completed (type 0), level 4 is current (type 1) and later levels are locked
            // (type 2).
            if (i < playerInfo.gameLevel) {
                temp.SetLevelItem(i + 1, 0);
            } else if (i == playerInfo.gameLevel) {
                temp.SetLevelItem(i + 1, 1);
            } else {
                temp.SetLevelItem(i + 1, 2);
            }
        }

        // 滑轮定位到最近玩家可玩的关卡
        var pos = (playerInfo.gameLevel - showLevelCount + 2) / ((float)GameHelp.GetInstance().totalLevel - showLevelCount);

        // The position is applied after the end of the frame, once the new items are in the
        // content. For example, gameLevel 10, showLevelCount 3 and totalLevel 50 give (10 - 3 + 2)
        // / 47 ≈ 0.19, which is then clamped to 0..1.
        yield return new WaitForEndOfFrame();
        levelScrollUI.horizontalNormalizedPosition = Mathf.Clamp(pos, 0f, 1f);
    }

    /// <summary>
    /// 设置达到的最高难度(3位数显示)
    /// </summary>
    /// <param name="maxLevel"></param>
    void SetHistoryMaxLevel(int maxLevel) {
        // Splits the value into hundreds, tens and units: 125 gives 1, 2, 5 and 7 gives 0, 0, 7.
        // numList is indexed by each digit, so maxLevel is expected to be 0 to 999.
        int level1 = maxLevel / 100;
        int level2 = (maxLevel - level1 * 100) / 10;
        int level3 = maxLevel - (level1 * 100) - (level2 * 10);

        // Below 100 the hundreds digit is hidden and the tens digit is kept, so 7 displays as
        // "07"; from 100 up all three digits show.
        if (level1 <= 0) {
            maxLevelImgUI[0].gameObject.SetActive(false);
            maxLevelImgUI[1].gameObject.SetActive(true);
        }else {
            maxLevelImgUI[0].gameObject.SetActive(true);
            maxLevelImgUI[1].gameObject.SetActive(true);
        }
        maxLevelImgUI[2].gameObject.SetActive(true);

        // The hidden hundreds image still gets its digit sprite (0).
        maxLevelImgUI[0].sprite = numList[level1];
        maxLevelImgUI[1].sprite = numList[level2];
        maxLevelImgUI[2].sprite = numList[level3];
    }

    /// <summary>
    /// 点击选择关卡
    /// </summary>
    /// <param name="gameLevel"></param>
    public void SelectOneLevel(int gameLevel) {
        // The item has already stored the chosen level in GameHelp.currLevel before this call.
        StartCoroutine(LoadScene("GameLoading"));
    }

    /// <summary>
    /// 点击“返回”按钮
    /// </summary>
    public void ClickReturnBtn() {
        StartCoroutine(LoadScene("GameMenu"));
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <param name="delay">延时加载</param>
    public IEnumerator LoadScene(string sceneName, float delay = 0.0f) {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}
