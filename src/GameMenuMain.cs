using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//////////UI菜单界面
#if (ENTERTAINMENTAIRPLANE)
public class GameMenuMain : MonoBehaviour
{
    public Text coinTextUI;

    // Start is called before the first frame update.
    void Start()
    {
        MenuBgmMain.instance.SetMenuBgm(true, true);
        SetCoinText(GameHelp.GetScoreString(GameHelp.GetInstance().playerInfo.coinCount));
    }
    public void ClickAdBtn()
    {
        StartCoroutine(LoadScene("GameSaveVideo"));
    }

    // Update is called once per frame
    void Update()
    {
    }

    //////////设置金币坐标显示
    void SetCoinText(string coinString)
    {
        this.coinTextUI.text = coinString;
    }

    //////////按钮点击事件

    //////////进入排行榜界面
    public void ClickLeaderboardBtn()
    {
        StartCoroutine(LoadScene("GameLeaderboard"));
    }




    //////////进入设置界面
    public void ClickSettingBtn()
    {
        StartCoroutine(LoadScene("GameSelectMode"));
    }




    //////////点击娱乐模式按钮
    public void ClickEntertainmentModeBtn()
    {
        GameHelp.GetInstance().currLevel = 0;

        Debug.Log("娱乐模式-当前选择的关卡:" + GameHelp.GetInstance().currLevel);
        GameHelp.GetInstance().currGameType = GameType.Entertainment;
        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.None)
        {
            GameHelp.GetInstance().isStartGameNoSetMode = true;
            StartCoroutine(LoadScene("GameSelectMode"));
        }
        else
        {
            StartCoroutine(LoadScene("GameLoading"));
        }
    }




    //////////点击挑战模式按钮
    public void ClickChallengeModeBtn()
    {

        GameHelp.GetInstance().currGameType = GameType.Challenge;
            if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.None)
            {

                GameHelp.GetInstance().isStartGameNoSetMode = true;
                StartCoroutine(LoadScene("GameSelectMode"));
            }
            else
            {
                StartCoroutine(LoadScene("GameSelectLevel"));
            }

    }

    IEnumerator LoadScene(string sceneName, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}
#endif
