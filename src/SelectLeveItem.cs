/*
 * Sets up one button in the level list. It stores the level number and shows it as one to three
 * digit images, using sprites from GameSelectLevelMain.instance.numList. It then styles the item
 * as completed, current or locked. Completed and current items handle clicks by storing the level
 * in GameHelp.currLevel and calling GameSelectLevelMain; locked items have their Button component
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLeveItem : MonoBehaviour {

    public Image levelImgUI;                  //关卡图片
    public List<Sprite> levelImgList;         //key-0锁定，1开放
    public Image completeImgUI;               //是否起过关, 对号图片
    public Image lockImgUI;                   //锁定状态图片
    public List<Image> levelNumImgUI;         //关卡序数(三位数)

    public int levelIndex;                    //关卡序号
    public Button button;                     //关卡按钮

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 设置关卡
    /// </summary>
    /// <param name="levelNum">关卡序号</param>
    /// <param name="levelType">关卡类型(0完成过, 1最近玩过, 2锁住)</param>
    public void SetLevelItem(int levelNum, int levelType) {
        levelIndex = levelNum;

        // 三位数显示: 百位为0则关闭百位显示;十位为0，则关闭十位显示
        int level1 = levelNum / 100;
        int level2 = (levelNum - level1 * 100) / 10;
        int level3 = levelNum - (level1 * 100) - (level2 * 10);

        // For example, 7 shows only the units image and 42 shows tens and units. 105 shows all
        // three with a 0 in the middle, because the tens image is hidden only when both tens and
        // hundreds are 0.
        if (level1 <= 0) {
            levelNumImgUI[0].gameObject.SetActive(false);
        } else {
            levelNumImgUI[0].gameObject.SetActive(true);
        }

        if (level2 <= 0 && level1 <= 0) {
            levelNumImgUI[1].gameObject.SetActive(false);
        } else {
            levelNumImgUI[1].gameObject.SetActive(true);
        }
        // The units image always shows, so level 0 would display a single 0.
        levelNumImgUI[2].gameObject.SetActive(true);

        // 设置其三位数图片
        if (GameSelectLevelMain.instance) {
            //级别
            levelNumImgUI[0].sprite = GameSelectLevelMain.instance.numList[level1];
            levelNumImgUI[1].sprite = GameSelectLevelMain.instance.numList[level2];
            levelNumImgUI[2].sprite = GameSelectLevelMain.instance.numList[level3];
        }

        // Completed and locked items are scaled to 0.8 and use levelImgList[0]. The current item
        // is full size and uses levelImgList[1]. Any levelType other than 0 or 1 is treated as
        // locked.
        if (levelType == 0) {
            completeImgUI.gameObject.SetActive(true);
            lockImgUI.gameObject.SetActive(false);
            levelImgUI.transform.localScale = Vector3.one * 0.8f;
            levelImgUI.sprite = levelImgList[0];

            button.onClick.AddListener(OnClickLevelBtn);
        } else if (levelType == 1) {
            completeImgUI.gameObject.SetActive(false);
            lockImgUI.gameObject.SetActive(false);
            levelImgUI.transform.localScale = Vector3.one;
            levelImgUI.sprite = levelImgList[1];
            button.onClick.AddListener(OnClickLevelBtn);
        } else {
            completeImgUI.gameObject.SetActive(false);
            lockImgUI.gameObject.SetActive(true);
            levelImgUI.transform.localScale = Vector3.one * 0.8f;
            levelImgUI.sprite = levelImgList[0];
            // Locked items get no listener, and the disabled Button component takes no clicks.
            button.enabled = false;
        }
    }

    /// <summary>
    /// 当前玩家点击
    /// </summary>
    void OnClickLevelBtn() {
        if (GameSelectLevelMain.instance) {
            // currLevel is set before SelectOneLevel starts loading GameLoading.
            GameHelp.GetInstance().currLevel = levelIndex;
            Debug.Log("闯关模式-当前选择的关卡:" + levelIndex);
            GameSelectLevelMain.instance.SelectOneLevel(levelIndex);
        }
    }

}
