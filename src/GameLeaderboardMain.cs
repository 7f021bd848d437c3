/*
 * Shows two server leaderboards, one by level and one by coins, as tabs. Choosing a tab hides the
 * other panel, swaps the tab title sprites, shows a loading mask and starts a coroutine that posts
 * the device identifier to the matching ranking endpoint. A reply with code "0" is parsed: the
 * player's own rank and value go into the shared GameHelp player info, and the top entries are
 * rebuilt as LeaderboardItem rows. Any error shows a tip that tells the user to quit. The state
 * field records whether a download is pending or which panel is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using UnityEngine.Networking;

public class GameLeaderboardMain : MonoBehaviour
{
    public enum LeaderboardState
    {
        DownLoadData,
        SelectLevelPanel,
        SelectCoinPanel,
    }
    /// <summary>
    /// Set to DownLoadData while a request is pending, then to the panel whose data has arrived.
    /// </summary>
    public LeaderboardState currLeaderboardState;

    public GameObject loadingMask;
    public LeaderboardItem itemPrefab;

    [Header("关卡排行榜")]

    public GameObject levelPanel;
    public Image levelTitleUI;
    public List<Sprite> levelTitleList;

    public ScrollRect levelScrollUI;
    public List<PlayerInfo> levelRandingList = new List<PlayerInfo>();
    public LeaderboardItem myLevelItem;

    [Header("金币排行榜")]

    public GameObject coinPanel;
    public Image coinTitleUI;
    public List<Sprite> coinTitleList;

    public ScrollRect coinScrollUI;
    public List<PlayerInfo> coinRandingList = new List<PlayerInfo>();
    public LeaderboardItem myCoinItem;

    // Start is called before the first frame update
    void Start()
    {
        // The level tab is opened and fetched as soon as the scene starts.
        ClickLevelPanelBtn();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickLevelPanelBtn()
    {
        coinPanel.gameObject.SetActive(false);
        myCoinItem.gameObject.SetActive(false);

        levelPanel.gameObject.SetActive(true);
        myLevelItem.gameObject.SetActive(false);

        // Title index 1 is used for the tab being shown and index 0 for the other, so each list
        // needs at least two sprites.
        coinTitleUI.sprite = coinTitleList[0];
        levelTitleUI.sprite = levelTitleList[1];

        // The coroutine suspends at its first yield, so the state and loading mask below are set
        // before any reply can be parsed.
        StartCoroutine(GetServerLevelRanking());

        currLeaderboardState = LeaderboardState.DownLoadData;
        loadingMask.gameObject.SetActive(true);
    }

    IEnumerator GetServerLevelRanking(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        WWWForm form = new WWWForm();
        form.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        form.AddField("game_type", 1);

        var url = "http://" + GameHelp.url + "/api/levelRanking";
        var www = new WWW(url, form);
        // Polls the request once per frame until it is done; the yield after it then returns at
        // once.
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        string receiveString;
        // On a transport error the mask stays up and the state stays DownLoadData; the only way on
        // is the quit tip.
        if (www.error != null)
        {
            receiveString = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2);
            Debug.Log("关卡排名接口：网络无效, 请验查系统网络");
        }
        else
        {
            receiveString = www.text;
            Debug.Log("关卡排名接口receive: " + receiveString);

            JsonData receiveData = JsonMapper.ToObject(receiveString);
            // The server's code field is compared as text: "0" is success, and anything else shows
            // the server's msg with the quit tip.
            if (receiveData["code"].ToString() != "0")
            {
                Debug.Log("关卡排名接口：" + receiveData["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(receiveData["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2);
            }
            else
            {
                ParseLevelRanking(receiveData);
            }
        }

        if (www != null)
        {
            www.Dispose();
        }
    }

    /// <summary>
    /// Expects myRanking with ranking and game_level, and a topRanking array whose entries hold
    /// player_id, ranking, head_portrait, nickname and game_level. A missing key or a non-numeric
    /// value makes int.Parse or the lookup throw, and the mask then stays visible.
    /// </summary>
    void ParseLevelRanking(JsonData receiveData)
    {
        GameHelp.GetInstance().playerInfo.levelRanding = int.Parse(receiveData["myRanking"]["ranking"].ToString());
        GameHelp.GetInstance().playerInfo.gameLevel = int.Parse(receiveData["myRanking"]["game_level"].ToString());

        // Cleared first so that a repeat tap on the tab does not add duplicate entries.
        levelRandingList.Clear();

        JsonData topRankingObject = receiveData["topRanking"];
        for (int i = 0; i < topRankingObject.Count; i++)
        {
            PlayerInfo info = new PlayerInfo();
            info.playerId = int.Parse(topRankingObject[i]["player_id"].ToString());
            info.levelRanding = int.Parse(topRankingObject[i]["ranking"].ToString());
            info.playerImgIndex = int.Parse(topRankingObject[i]["head_portrait"].ToString());
            info.playerName = topRankingObject[i]["nickname"].ToString();
            info.gameLevel = int.Parse(topRankingObject[i]["game_level"].ToString());

            levelRandingList.Add(info);
        }

        // Rows are built first, then the player's own row. The mask is removed only after both are
        // done.
        CreateLevelItem();
        SetMyRankItem();

        currLeaderboardState = LeaderboardState.SelectLevelPanel;
        loadingMask.gameObject.SetActive(false);
    }

    void CreateLevelItem()
    {
        // The first child of the scroll view holds the rows. Destroy takes effect at the end of
        // the frame, so childCount does not change during this loop and every old row is removed.
        Transform mTrans = levelScrollUI.transform.GetChild(0).transform;
        for (int i = 0; i < mTrans.childCount; i++)
        {
            Destroy(mTrans.GetChild(i).gameObject);
        }

        for (int i = 0; i < levelRandingList.Count; i++)
        {
            LeaderboardItem mItem = Instantiate(itemPrefab);
            mItem.gameObject.SetActive(true);
            // SetParent keeps the world transform by default, so the position and scale are reset
            // to fit the new parent.
            mItem.transform.SetParent(mTrans);
            mItem.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            mItem.transform.localScale = Vector3.one;

            PlayerInfo mInfo = levelRandingList[i];
            // head_portrait is used as an index into GameHelp.playerImgGrop. The level number gets
            // the 关 suffix, so level 12 reads "12关".
            mItem.SetLeaderboardItem(mInfo.levelRanding, GameHelp.playerImgGrop[mInfo.playerImgIndex], mInfo.playerName, mInfo.gameLevel.ToString() + "关");
        }

        // A value of 1 scrolls the list back to the top, where rank 1 is.
        levelScrollUI.verticalNormalizedPosition = 1;
    }
    /// <summary>
    /// Uses the rank and level that ParseLevelRanking just stored, together with the locally held
    /// name and portrait index.
    /// </summary>
    void SetMyRankItem()
    {
        myLevelItem.gameObject.SetActive(true);

        PlayerInfo mInfo = GameHelp.GetInstance().playerInfo;
        myLevelItem.SetLeaderboardItem(mInfo.levelRanding, GameHelp.playerImgGrop[mInfo.playerImgIndex], mInfo.playerName, mInfo.gameLevel.ToString() + "关");
    }

    /// <summary>
    /// Mirror of ClickLevelPanelBtn for the coin tab, with the title sprite indices swapped.
    /// </summary>
    public void ClickCoinPanelBtn()
    {
        coinPanel.gameObject.SetActive(true);
        myCoinItem.gameObject.SetActive(false);

        levelPanel.gameObject.SetActive(false);
        myLevelItem.gameObject.SetActive(false);

        coinTitleUI.sprite = coinTitleList[1];
        levelTitleUI.sprite = levelTitleList[0];

        StartCoroutine(GetServerCoinRanking());

        currLeaderboardState = LeaderboardState.DownLoadData;
        loadingMask.gameObject.SetActive(true);
    }
    /// <summary>
    /// Same flow as GetServerLevelRanking, but it calls the gold-coin endpoint and hands success to
    /// ParseCoinRanking.
    /// </summary>
    IEnumerator GetServerCoinRanking(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        WWWForm form = new WWWForm();
        form.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        form.AddField("game_type", 1);

        var url = "http://" + GameHelp.url + "/api/goldCoinRanking";
        var www = new WWW(url, form);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        string receiveString;
        if (www.error != null)
        {
            receiveString = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2);
            Debug.Log("金币排名接口：网络无效, 请验查系统网络");
        }
        else
        {
            receiveString = www.text;
            Debug.Log("金币排名接口receive: " + receiveString);

            JsonData receiveData = JsonMapper.ToObject(receiveString);
            if (receiveData["code"].ToString() != "0")
            {
                Debug.Log("金币排名接口：" + receiveData["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(receiveData["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2);
            }
            else
            {
                ParseCoinRanking(receiveData);
            }
        }

        if (www != null)
        {
            www.Dispose();
        }
    }
    /// <summary>
    /// Same shape as ParseLevelRanking, except that goldCoin replaces game_level, and the values go
    /// into coinRanding and coinCount.
    /// </summary>
    void ParseCoinRanking(JsonData receiveData)
    {
        GameHelp.GetInstance().playerInfo.coinRanding = int.Parse(receiveData["myRanking"]["ranking"].ToString());
        GameHelp.GetInstance().playerInfo.coinCount = int.Parse(receiveData["myRanking"]["goldCoin"].ToString());

        coinRandingList.Clear();

        JsonData topRankingObject = receiveData["topRanking"];
        for (int i = 0; i < topRankingObject.Count; i++)
        {
            PlayerInfo info = new PlayerInfo();
            info.playerId = int.Parse(topRankingObject[i]["player_id"].ToString());
            info.coinRanding = int.Parse(topRankingObject[i]["ranking"].ToString());
            info.playerImgIndex = int.Parse(topRankingObject[i]["head_portrait"].ToString());
            info.playerName = topRankingObject[i]["nickname"].ToString();
            info.coinCount = int.Parse(topRankingObject[i]["goldCoin"].ToString());

            coinRandingList.Add(info);
        }

        CreateCoinItem();
        SetMyCoinItem();

        currLeaderboardState = LeaderboardState.SelectCoinPanel;
        loadingMask.gameObject.SetActive(false);
    }
    void CreateCoinItem()
    {
        //销毁之前生成item
        Transform mTrans = coinScrollUI.transform.GetChild(0).transform;
        for (int i = 0; i < mTrans.childCount; i++)
        {
            Destroy(mTrans.GetChild(i).gameObject);
        }

        for (int i = 0; i < coinRandingList.Count; i++)
        {
            LeaderboardItem mItem = Instantiate(itemPrefab);
            mItem.gameObject.SetActive(true);
            mItem.transform.SetParent(mTrans);
            mItem.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            mItem.transform.localScale = Vector3.one;

            PlayerInfo mInfo = coinRandingList[i];
            // Coin counts are formatted by GameHelp.GetScoreString, not printed as raw numbers.
            mItem.SetLeaderboardItem(mInfo.coinRanding, GameHelp.playerImgGrop[mInfo.playerImgIndex], mInfo.playerName, GameHelp.GetScoreString(mInfo.coinCount));
        }

        coinScrollUI.verticalNormalizedPosition = 1;
    }
    void SetMyCoinItem()
    {
        myCoinItem.gameObject.SetActive(true);

        PlayerInfo mInfo = GameHelp.GetInstance().playerInfo;
        myCoinItem.SetLeaderboardItem(mInfo.coinRanding, GameHelp.playerImgGrop[mInfo.playerImgIndex], mInfo.playerName, GameHelp.GetScoreString(mInfo.coinCount));
    }

    public void ClickReturnBtn()
    {
        StartCoroutine(LoadScene("GameMenu", 0));
    }

    /// <summary>
    /// The wait happens before the load, so with a delay of 0 the switch to GameMenu comes on the
    /// next frame, not during the click.
    /// </summary>
    IEnumerator LoadScene(string sceneName, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

}
