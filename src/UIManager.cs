using UnityEngine;
using UnityEngine.UI;
#if (ENTERTAINMENTAIRPLANE)
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [Header("游戏界面UI")]
    public Canvas canvas;
    [HideInInspector]
    public Vector2 canvasSize;
    [HideInInspector]
    public float canvasScale;
    [HideInInspector]
    public Vector2 canvasOffset;
    public GameObject cameraViewRender;
    public Image bgUI;
    public Image maskUI;
    public HpUISetting hpUI;
    public CoinUISetting coinUI;
    public VirusCountUISetting virusCountUI;
    public EnergySliderUISetting energySliderUI;
    public AirplaneLineUISetting airplaneLineUI;
    public CountDownUISetting countDownUI;
    public Image virusComingUI;
    public Text levelTextUI;
    public Image gameNameUI;
    public PropTipUISetting propTipPrefab;
    public GameEndUISetting gameEndUI;
    public Transform propTipParent;
    public GameObject guide;
    public GameObject loadingMask;
    [Header("按钮")]
    public Button screenShotBtnUI;
    public Button exitBtnUI; 

    void Awake()
    {
        instance = this;
        canvas.sortingOrder = 3;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
        this.canvasScale = canvas.transform.localScale.x;
        this.canvasOffset = new Vector2(canvas.transform.position.x, canvas.transform.position.y);
        this.bgUI.GetComponent<RectTransform>().sizeDelta = this.canvasSize;
        this.maskUI.GetComponent<RectTransform>().sizeDelta = this.canvasSize;
        screenShotBtnUI.onClick.AddListener(ScreenRecordingMain.instance.ClickScreenShotBtn);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //////////隐藏UI
    public void HideUI()
    {
        this.countDownUI.gameObject.SetActive(false);
        this.virusCountUI.gameObject.SetActive(false);
        this.virusComingUI.gameObject.SetActive(false);
        this.energySliderUI.gameObject.SetActive(false);
        this.airplaneLineUI.gameObject.SetActive(false);
        this.hpUI.gameObject.SetActive(false);
        this.coinUI.gameObject.SetActive(false);
        this.exitBtnUI.gameObject.SetActive(false);
        this.screenShotBtnUI.gameObject.SetActive(false);
        this.gameEndUI.gameObject.SetActive(false);
        this.guide.gameObject.SetActive(false);
        this.levelTextUI.gameObject.SetActive(false);
        this.gameNameUI.gameObject.SetActive(false);
        this.cameraViewRender.gameObject.SetActive(false);
        this.bgUI.gameObject.SetActive(false);
    }

    //////////清除UI
    public void DestroyPropTip()
    {
        //删除生成的道具
        for (int i = 0; i < this.propTipParent.childCount; i++)
        {
            Destroy(this.propTipParent.GetChild(i).gameObject);
        }
    }

    //////////显示怪物将要出现UI
    public void SetVirusComingUI(float durtion)
    {
        this.virusComingUI.gameObject.SetActive(true);
        iTween.ScaleFrom(this.virusComingUI.gameObject, new Vector3(5, 5, 5), 0.5f);
        StartCoroutine(HideVirusComingUI(durtion));
    }

    //////////隐藏怪物将要出现UI
    System.Collections.IEnumerator HideVirusComingUI(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.virusComingUI.gameObject.SetActive(false);
    }

    //////////设置关卡文字UI
    public void SetLevelText(int level)
    {
        this.levelTextUI.gameObject.SetActive(true);
        levelTextUI.text = "第" + level + "关";
    }


    public void SetLoadingMask(bool active)
    {
        this.loadingMask.gameObject.SetActive(active);
    }

    public void SetCanvasMode(RenderMode temp)
    {
        this.canvas.renderMode = temp;
    }


    //////////退出按钮事件
    public void ClickExitBtn()
    {
        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
        {
            GameMain.instance.FaceMotionClose();
        }
        GameMain.instance.StartCoroutine(GameMain.instance.LoadScene("GameMenu"));
    }

    //////////查看闪光弹按钮事件
    public void ClickSuperBubbleBtn()
    {
        GameMain.instance.aipPlane.isSentSuperBubble = true;
        Debug.Log("ClickSuperBubbleBtn");
    }

    /// <summary>
    /// 游戏过关结算面板画面底下的广告
    /// </summary>
    /// <param name="isPlay"></param>
    public void SetGameResultBottomAd(bool isPlay)
    {
        if (isPlay)
        {
            Debug.Log("游戏过关结算面板画面底下的广告显示_开始");
            AdMain.instance.jo.Call("showGameResultBottomAd");
            Debug.Log("游戏过关结算面板画面底下的广告显示_结束");
        }
        else
        {
            Debug.Log("游戏过关结算面板画面底下的广告隐藏_开始");
            AdMain.instance.jo.Call("hideGameResultBottomAd");
            Debug.Log("游戏过关结算面板画面底下的广告隐藏_结束");
        }
    }

    /// <summary>
    /// 游戏中画面底下的广告
    /// </summary>
    /// <param name="isPlay"></param>
    public void SetGamePlayBottomAd(bool isPlay)
    {
        if (isPlay)
        {
            Debug.Log("游戏中画面底下的广告显示_开始");
            AdMain.instance.jo.Call("showGamePlayBottomAd");
            Debug.Log("游戏中画面底下的广告显示_结束");
        }
        else
        {
            Debug.Log("游戏中画面底下的广告隐藏_开始");
            AdMain.instance.jo.Call("hideGamePlayBottomAd");
            Debug.Log("游戏中画面底下的广告隐藏_结束");
        }
    }

    /// <summary>
    /// 领取金币
    /// </summary>
    public void ClickGetCoinBtn()
    {
        GameMain.instance.SetPlayNextLevel(1);
    }

    /// <summary>
    /// 领取双倍金币
    /// </summary>
    public void ClickGetDoubleCoinBtn()
    {
        GameMain.instance.SetPlayNextLevel(2);
    }

    void GetDoubleCoinAdPlayFinish(string result)
    {
        Debug.Log("游戏领取双倍金币的广告_播放完毕接收到的数据:" + result + ",0表示失败，1表示成功");
        if (result == "1")
        {
            GameMain.instance.SetPlayNextLevel(2);
            SetGamePlayBottomAd(true);
        }
        else
        {
            GameTipManager.instance.ShowTipDetail("视频未准备好", GameTipState.AutoDestory, 2);
            SetGameResultBottomAd(true);
        }

    }

    /// <summary>
    /// 复活
    /// </summary>
    public void ClickRelifeBtn()
    {
        GameMain.instance.SetPlayerRelife();
    }

    void ShowRelifeAdPlayFinish(string result)
    {
        Debug.Log("IOS游戏复活的广告_播放完毕接收到的数据:" + result + ",0表示失败，1表示成功");
        if (result == "1")
        {
            GameMain.instance.SetPlayerRelife();
            SetGamePlayBottomAd(true);
        }
        else
        {
            StartCoroutine(RelifeAdPlayFail(2));
        }

    }

    System.Collections.IEnumerator RelifeAdPlayFail(float delay)
    {
        GameTipManager.instance.ShowTipDetail("视频未准备好", GameTipState.AutoDestory, delay);
        yield return new WaitForSeconds(delay);
        GameMain.instance.WaitRelifeAdFinish(true);
    }




    //////////显示截屏提示的ui
    public void ShowScreenShotTip()
    {
        GameObject temp = screenShotBtnUI.transform.GetChild(0).gameObject;
        temp.gameObject.SetActive(true);
        iTween.ScaleFrom(temp, Vector3.zero, 0.8f);

        float delay = Random.Range(4.8f, 7.8f);
        iTween.ScaleTo(temp, iTween.Hash("scale", Vector3.zero, "delay", delay, "time", 0.8f));
        Destroy(temp.gameObject, 0.8f + delay + 0.8f + 0.1f);
    }




    //////////设置截屏提示图片
    public void SetScreenShotTexture(Sprite temp)
    {
        this.screenShotBtnUI.image.sprite = temp;
    }

    //////////设置游戏名字显示或隐藏
    public void SetGameNameUIActive(bool isShow)
    {
        this.gameNameUI.gameObject.SetActive(isShow);
    }
}
#endif
