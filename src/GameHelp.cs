/*
 * Holds game-wide settings and tuning data in a lazily created GameHelp singleton, plus plain data
 * classes for viruses, airplanes, bullets, props and the player. The tuning lists start empty and
 * the arrays start zeroed, so real values must be filled in elsewhere before use. Several data
 * classes log themselves through ShowData, prefixing a caller-supplied label. Static helpers build
 * file paths under persistent storage, format scores in thousands, and return the render-scale
 * constants that FaceMotionMain combines.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class VirusNormalCreateProb
{
    public int createCount;
    public bool isHasSuperVirus;
    /// <summary>
    /// Five slots; ShowData prints every slot followed by a comma.
    /// </summary>
    public float[] allVirusProb = new float[5];

    public void ShowData(string playerData)
    {
        string showStr = playerData + "  正常情况生成病毒的数量:" + createCount + "  正常情况是否有超级病毒:" + isHasSuperVirus.ToString() + "  生成病毒对应的概率:";
        for (int i = 0; i < allVirusProb.Length; i++)
        {
            showStr += allVirusProb[i] + ",";
        }
        Debug.Log(showStr);
    }
}

public class VirusHp
{
    public float hpMin;
    public float hpMax;
    public float splitProb;
    public float addHpProb;

    public void ShowData(string playerData)
    {
        Debug.Log(playerData + "  病毒生命最小值:" + hpMin + "  病毒生命最大值:" + hpMax + "  分裂的概率:" + splitProb + "  玩家加血的概率:" + addHpProb);
    }
}

public class VirusCrazyCreateProb
{
    public int createCount;
    /// <summary>
    /// Six slots, one more than VirusNormalCreateProb.
    /// </summary>
    public float[] allVirusProb = new float[6];

    public void ShowData(string playerData)
    {
        string showStr = playerData + "  疯狂时间生成病毒的数量:" + createCount + "  生成病毒对应的概率:";
        for (int i = 0; i < allVirusProb.Length; i++)
        {
            showStr += allVirusProb[i] + ",";
        }
        Debug.Log(showStr);
    }
}

public class VirusData
{
    public bool isHasSuperValue;
    public float virusLimitLeftPos = -480f;
    public float virusLimitRightPos = 480f;
    public int createCount;
    public List<float> virusXSpeedMin = new List<float>();
    public List<float> virusXSpeedMax = new List<float>();
    public List<float> virusYSpeedMin = new List<float>();
    public List<float> virusYSpeedMax = new List<float>();

    public List<VirusHp> allVirusHp = new List<VirusHp>();

    public List<VirusNormalCreateProb> allVirusNormalCreateProb = new List<VirusNormalCreateProb>();
    public List<VirusCrazyCreateProb> allVirusCrazyCreateProb = new List<VirusCrazyCreateProb>();
    public List<float> levelProb = new List<float>();
    public List<float> crazyProb = new List<float>();

}

public class AirplaneData
{
    public List<float> airplaneXSpeedMin = new List<float>();
    public List<float> airplaneXSpeedMax = new List<float>();
    public List<float> airplaneYSpeedMin = new List<float>();
    public List<float> airplaneYSpeedMax = new List<float>();
    public float airplaneLeftLimitPos = -466f;
    public float airplaneRightLimitPos = 466f;
    public float smallAirplaneAttackValue = 100;
    public float midAirplaneAttackValue = 250f;
    public float bigAirplaneAttackValue = 500f;
    public Vector2 airplaneSize = new Vector2(210f, 210f);
}

public class BulletData
{
    public float bulletLimitLeftPos = -540f;
    public float bulletLimitRightPos = 540f;
    public float bulletLimitTopPos = 6f;
    public float bulletDestoryPos = 7f;
    public List<float> bulletSpeed = new List<float>();
    public float createBulletTime = 0.075f;
}



public class GamePropCount
{
    /// <summary>
    /// Six counters; the ShowData label gives the slot order: medium airplane, advanced airplane,
    /// twin airplane, virus slow-down, virus enlarge, virus weaken.
    /// </summary>
    public int[] allProp = new int[6] { 0, 0, 0, 0, 0, 0 };
    public int propCount;

    public float cratePropTimeMin;
    public float cratePropTimeMax;

    /// <summary>
    /// propCount is a cached sum that stays stale until this runs again after allProp changes; for
    /// example, {1,0,2,0,0,3} gives 6.
    /// </summary>
    public void TotalPropCount()
    {
        propCount = 0;
        for (int i = 0; i < allProp.Length; i++)
        {
            propCount += allProp[i];
        }
    }

    public void ShowData(string playerData)
    {
        string str = playerData + "  每个关卡生成道具次数：0.中级飞机，1.高级飞机，2.双子飞机，3.病毒减速，4.病毒变大，5.病毒弱化:次数";
        for (int i = 0; i < allProp.Length; i++)
        {
            str += allProp[i] + ",";
        }
        str += "生成时间间隔的最小值:" + cratePropTimeMin + ",生成时间间隔的最大值:" + cratePropTimeMax;
        Debug.Log(str);
    }
}

public class GamePropData
{
    public float propLimitLeftPos = -480f;
    public float propLimitRightPos = 480f;
    public float propLimitBottomtPos = -650f;
    public float propLimitTopPos = 600f;
    public Vector2 propSize = new Vector2(100f, 100f);
    public float buffLastTime = 8f;

    public List<float> propXSpeedMin = new List<float>();
    public List<float> propXSpeedMax = new List<float>();
    public List<float> propYSpeedMin = new List<float>();
    public List<float> propYSpeedMax = new List<float>();
    public List<GamePropCount> levelProp = new List<GamePropCount>();
}

public class PlayerInfo
{
    public int playerId;
    public int playerImgIndex;
    public Texture2D playerImg;
    public string playerName = "王晓雨";
    public int gameLevel = 7;
    public int coinCount = 200;
    public string randomCode;

    public int levelRanding;
    public int coinRanding;
}

//游戏基本属性
public class GameHelp
{
    private static GameHelp instance;

    /// <summary>
    /// Joins the name with '/' onto Unity's writable persistentDataPath.
    /// </summary>
    public static string GetFilePath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }

    public PlayGameMode currPlayGameMode;
    public GameType currGameType;
    public ScreenResolution currScreenResolution;
    // url地址
    public static string url = "motion.example";
    //玩家头像集合
    public static List<Texture2D> playerImgGrop = new List<Texture2D>();
    //玩家设备唯一识别码
    public static string deviceUniqueIdentifier;

    public bool isStartGameNoSetMode;
    public int totalLevel = 50;
    public int currLevel = 1;

    public VirusData virusData = new VirusData();
    public AirplaneData airplaneData = new AirplaneData();
    public BulletData bulletData = new BulletData();
    public GamePropData propData = new GamePropData();
    public static float entertainmentBigger = 1.45f;

    public PlayerInfo playerInfo = new PlayerInfo();



    public int showGuideTipCount = 1;

    /// <summary>
    /// Scores below 1000 print unchanged; larger ones show thousands with one truncated decimal,
    /// which is dropped when the score is an exact multiple of 1000. For example, 2000 gives 2K,
    /// 1500 gives 1.5K, 1299 gives 1.2K and 12345 gives 12.3K.
    /// </summary>
    public static string GetScoreString(int score)
    {
        if (score >= 1000)
        {
            if (score % 1000 == 0)
            {
                int thousands = score / 1000;
                return thousands + "K";
            }
            else
            {
                int thousands = score / 1000;
                int hundreds = (score - thousands * 1000) / 100;
                return thousands + "." + hundreds + "K";
            }
        }
        return score.ToString();
    }

    /// <summary>
    /// 添加减法要使用的额外缩放
    /// </summary>
    /// <returns></returns>
    public static float GetIncreaseRenderScale()
    {
        return 2.2403998f;
    }

    /// <summary>
    /// 添加减法要使用的额外缩放
    /// </summary>
    /// <returns></returns>
    public static float GetAddRenderScale()
    {
        // Uses a larger offset for IphoneX_18x39 than for any other resolution; reading
        // currScreenResolution goes through GetInstance, which creates the singleton if it does
        // not exist yet.
        float addScale = 0;
        if (GetInstance().currScreenResolution == ScreenResolution.IphoneX_18x39)
        {
            addScale += 382.7998f;
        }
        else
        {
            addScale += 314.09213f;
        }
        return addScale;
    }

    #region 单例
    /// <summary>
    /// The instance is created on the first call and shared afterwards, so all callers read and
    /// write the same settings object.
    /// </summary>
    public static GameHelp GetInstance()
    {
        if (instance == null)
        {
            instance = new GameHelp();
        }
        return instance;
    }
    #endregion
}
