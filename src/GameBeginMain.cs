using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameBeginMain : MonoBehaviour
{
    /// <summary>
    /// 表格的名称
    /// </summary>
    [Header("读取策划配置的Excel表")]
    public string[] excelName;
    /// <summary>
    /// 是否登录结束
    /// </summary>
    bool isLoginFinish = false;
    /// <summary>
    /// 下一个场景的名称
    /// </summary>
    string nextSceneName;
    /// <summary>
    /// 玩家的Xls数据
    /// </summary>
    List<string> playerReadData = new List<string>();
    /// <summary>
    /// 显示的图片组
    /// </summary>
    public List<Texture2D> playerImgGrop = new List<Texture2D>();

    private void Awake()
    {
        Screen.sleepTimeout = -1;              //设置休眠为-1（手机屏幕常亮）
        GameHelp.playerImgGrop = playerImgGrop;

        float currScreenRatio = (float)Screen.width / Screen.height;
        float[] standardScreenRatios = new float[] { 768f / 1664, 1080f / 1920f };
        float currErrorDistance = 100f;
        int nearestRatioIndex = -1;
        for (int i = 0; i < standardScreenRatios.Length; i++)
        {
            if (Mathf.Abs(currScreenRatio - standardScreenRatios[i]) <= currErrorDistance)
            {
                nearestRatioIndex = i;
                currErrorDistance = Mathf.Abs(currScreenRatio - standardScreenRatios[i]);
            }
        }
        if (nearestRatioIndex == 0)
        {
            GameHelp.GetInstance().currScreenResolution = ScreenResolution.IphoneX_18x39;
        }
        else
        {
            GameHelp.GetInstance().currScreenResolution = ScreenResolution.Normal_9x16;
        }

        Debug.Log("当前设备分辨率: " + Screen.width + "*" + Screen.height + "  " + GameHelp.GetInstance().currScreenResolution);
    }

    private void Start()
    {
        GameHelp.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;            //设备唯一码
#if UNITY_ANDROID && !UNITY_EDITOR
        GameHelp.deviceUniqueIdentifier = AdMain.instance.jo.Call<string>("getDeviceUniqueIdentifier");
#endif
        Debug.Log("Android提供的设备唯一ID:" + GameHelp.deviceUniqueIdentifier);

        //开始读取数据表
        StartCoroutine(GetExcelData(excelName));
    }

    private void Update()
    {
        
    }
    /// <summary>
    /// 启动读取数据表的功能
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetExcelData(string[] dataName)
    {
        for (int i = 0; i < dataName.Length; i++)
        {
            //首先获取PC端的文件路径
            string filePath = GetPathName(dataName[i]);

            WWW www = new WWW(filePath);

            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            //得到一次完整的数据
            yield return www;

            if (www.error != null)
            {
                Debug.Log("error:" + www.error);
                playerReadData.Add("");
                www.Dispose();
                yield return null;
            }
            else
            {
                playerReadData.Add(www.text);
                www.Dispose();
            }
        }
        //玩家的读取解析数据
        ParseExcelData(playerReadData);
        //判断玩家是否已经登录
        StartCoroutine(PlayerLogin());

    }
    /// <summary>
    /// 得到PC端目录中的数据文件目录，获取包体内部结构文件
    /// </summary>
    public string GetPathName(string dataName)
    {
        string path = "jar:file://" + Application.dataPath + "!/assets/PlayerData/" + dataName;
        return path;
    }
    /// <summary>
    /// 解析读取到的数据
    /// </summary>
    public void ParseExcelData(List<string> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (i == 0)
            {
                var dataLines = playerReadData[0].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    //前面有回车，不是空格
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');
                        VirusHp checkData = new VirusHp();
                        checkData.hpMin = float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture);
                        checkData.hpMax = float.Parse(currData[2].Trim(), CultureInfo.InvariantCulture);
                        checkData.splitProb = float.Parse(currData[3].Trim(), CultureInfo.InvariantCulture);
                        checkData.addHpProb = float.Parse(currData[5].Trim(), CultureInfo.InvariantCulture);
                        GameHelp.GetInstance().virusData.allVirusHp.Add(checkData);
                    }
                }
            }
            if (i == 1)
            {
                var dataLines = playerReadData[1].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');
                        VirusNormalCreateProb value = new VirusNormalCreateProb();
                        value.createCount = int.Parse(currData[7].Trim());
                        value.isHasSuperVirus = currData[6].Trim() == "1";
                        value.allVirusProb = new float[] { float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[2].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[3].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[4].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[5].Trim(), CultureInfo.InvariantCulture) };
                        GameHelp.GetInstance().virusData.allVirusNormalCreateProb.Add(value);
                    }
                }
            }
            if (i == 2)
            {
                var dataLines = playerReadData[2].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');
                        VirusCrazyCreateProb value = new VirusCrazyCreateProb();
                        value.createCount = int.Parse(currData[6].Trim());
                        value.allVirusProb = new float[] { float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[2].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[3].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[4].Trim(), CultureInfo.InvariantCulture), float.Parse(currData[5].Trim(), CultureInfo.InvariantCulture) };
                        GameHelp.GetInstance().virusData.allVirusCrazyCreateProb.Add(value);
                    }
                }
            }
            if (i == 3)
            {
                var dataLines = playerReadData[3].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');
                        GamePropCount value = new GamePropCount();
                        int[] tempPlayerPropCount = new int[] { int.Parse(currData[1].Trim()), int.Parse(currData[2].Trim()), int.Parse(currData[3].Trim()), int.Parse(currData[4].Trim()), int.Parse(currData[5].Trim()), int.Parse(currData[6].Trim()) };
                        value.cratePropTimeMin = float.Parse(currData[7].Trim(), CultureInfo.InvariantCulture);
                        value.cratePropTimeMax = float.Parse(currData[8].Trim(), CultureInfo.InvariantCulture);
                        value.allProp = tempPlayerPropCount;
                        GameHelp.GetInstance().propData.levelProp.Add(value);
                    }
                }
            }
            if (i == 4)
            {
                var dataLines = playerReadData[4].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');
                        GameHelp.GetInstance().virusData.virusXSpeedMin.Add(float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().virusData.virusXSpeedMax.Add(float.Parse(currData[2].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().virusData.virusYSpeedMin.Add(float.Parse(currData[3].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().virusData.virusYSpeedMax.Add(float.Parse(currData[4].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().airplaneData.airplaneXSpeedMin.Add(float.Parse(currData[5].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().airplaneData.airplaneXSpeedMax.Add(float.Parse(currData[6].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().airplaneData.airplaneYSpeedMin.Add(float.Parse(currData[7].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().airplaneData.airplaneYSpeedMax.Add(float.Parse(currData[8].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().bulletData.bulletSpeed.Add(float.Parse(currData[9].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().propData.propXSpeedMin.Add(float.Parse(currData[10].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().propData.propXSpeedMax.Add(float.Parse(currData[11].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().propData.propYSpeedMin.Add(float.Parse(currData[12].Trim(), CultureInfo.InvariantCulture));
                        GameHelp.GetInstance().propData.propYSpeedMax.Add(float.Parse(currData[13].Trim(), CultureInfo.InvariantCulture));
                    }
                }
            }
            if (i == 5)
            {
                var dataLines = playerReadData[5].Split(new string[] { "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Trim() != "")
                    {
                        var currData = dataLines[j].Split(',');

                        if (j == 1)
                        {
                            GameHelp.GetInstance().airplaneData.smallAirplaneAttackValue = float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture);
                        }
                        if (j == 2)
                        {
                            GameHelp.GetInstance().airplaneData.midAirplaneAttackValue = float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture);
                        }
                        if (j == 3)
                        {
                            GameHelp.GetInstance().airplaneData.bigAirplaneAttackValue = float.Parse(currData[1].Trim(), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }
        GameHelp.GetInstance().totalLevel = GameHelp.GetInstance().virusData.allVirusNormalCreateProb.Count;
        Debug.Log("游戏总关卡:" + GameHelp.GetInstance().totalLevel);
    }

    /// <summary>
    /// 登录是否成功
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayerLogin(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        WWWForm postForm = new WWWForm();
        postForm.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        postForm.AddField("game_type", 1);

        WWW www = new WWW("http://" + GameHelp.url + "/api/login", postForm);

        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        //得到一次完整的数据
        yield return www;
        string receiveData;
        if (www.error != null)
        {
            receiveData = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit);
            Debug.Log("玩家登录接口：网络无效, 请验查系统网络");
        }
        else
        {
            receiveData = www.text;
            Debug.Log("玩家登录接口receive: " + receiveData);

            LitJson.JsonData resReceiveData = LitJson.JsonMapper.ToObject(receiveData);

            //未登录
            if (resReceiveData["code"].ToString() == "-1")
            {
                isLoginFinish = true;
                nextSceneName = "GameRegister";
                StartCoroutine(OpenScreenAdPlayFinishDetail());
            }
            else if (resReceiveData["code"].ToString() == "0")    //已登录
            {
                ParseLoginData(resReceiveData);
            }
            else
            {
                Debug.Log("玩家登录接口：" + resReceiveData["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(resReceiveData["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit);
            }
        }
        if (www != null)
        {
            www.Dispose();
        }
    }
    /// <summary>
    /// 解析登录接收到的数据
    /// </summary>
    void ParseLoginData(LitJson.JsonData receiveData)
    {
        PlayerInfo targetPlayer = new PlayerInfo();
        targetPlayer.playerId = int.Parse(receiveData["info"]["id"].ToString());
        targetPlayer.playerImgIndex=int.Parse(receiveData["info"]["head_portrait"].ToString());
        if (targetPlayer.playerImgIndex >= 0 && targetPlayer.playerImgIndex < GameHelp.playerImgGrop.Count)
        {
            targetPlayer.playerImg=GameHelp.playerImgGrop[targetPlayer.playerImgIndex];
        }
        targetPlayer.playerName = receiveData["info"]["nickname"].ToString();
        targetPlayer.coinCount= int.Parse(receiveData["info"]["cumulative_gold_coin"].ToString());
        targetPlayer.gameLevel= int.Parse(receiveData["info"]["game_level"].ToString());
        GameHelp.GetInstance().playerInfo= targetPlayer;

        #region 玩家操作方式
        int playGameMode = int.Parse(receiveData["info"]["operation_type"].ToString());
        GameHelp.GetInstance().currPlayGameMode = (PlayGameMode)playGameMode;
        #endregion
        Debug.Log("服务器给的游戏模式:"+GameHelp.GetInstance().currPlayGameMode);

        GameHeartbeatBag.instance.SetHeartbeatBagBegin();

        isLoginFinish = true;
        nextSceneName = "GameMenu";
        StartCoroutine(OpenScreenAdPlayFinishDetail());
    }

    void OpenScreenAdPlayFinish(string result)
    {
        Debug.Log("开屏广告_播放完毕接收到的数据:" + result + ",0表示失败，1表示成功");

        StartCoroutine(OpenScreenAdPlayFinishDetail());
    }

    IEnumerator OpenScreenAdPlayFinishDetail()
    {
        while (true)
        {
            if (isLoginFinish)
            {
                StartCoroutine(LoadScene(nextSceneName));
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator LoadScene(string sceneName, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        
        SceneManager.LoadScene(sceneName);
    }
}
