/*
 * Runs one round of the virus-shooting game as a state machine that Update advances every frame.
 * One phase counter and timer pair, setTimerReady, steps through each GameState. Every state
 * switch sets phase to 0 and the timer to zero, so the new state's first step runs on the next
 * frame. GameReady sets up the UI, face-motion input and the airplane, then a server "game start"
 * request moves play into LevelBegin, which builds cumulative spawn tables. LevelUpdate spawns
 * viruses and props until the creation quota is used and no viruses remain, or hp reaches zero.
 * LevelEnd shows the result, then reports to the server, offers a revival, or falls through to
 * GameEnd, which loads another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;

/// <summary>
/// Scene-wide controller reached through the static instance. Other components call back into it
/// through ReduceHp, AddCoin, CreateVirus, SetPlayNextLevel, SetPlayerRelife and
/// WaitRelifeAdFinish.
/// </summary>
public class GameMain : MonoBehaviour {
    /// <summary>
    /// LevelRelife lasts only one frame, because GameLevelRelife switches straight back to
    /// LevelUpdate. GameEnd is left only by loading another scene.
    /// </summary>
    public enum GameState{ GameReady, LevelBegin, LevelUpdate, LevelEnd, LevelRelife, GameEnd}
    /// <summary>
    /// Read every frame by MainControl. Each assignment elsewhere in this class goes together with
    /// a reset of setTimerReady.
    /// </summary>
    public GameState currState = GameState.GameReady;
    /// <summary>
    /// Shared by all states, so a state that forgets to reset phase would start at another state's
    /// step number. Disabling the timer with SetEnable(false) marks the points where the state
    /// waits for a coroutine or an outside call.
    /// </summary>
    Cp_SetTimerReady setTimerReady = new Cp_SetTimerReady();

    /// <summary>
    /// Set in Awake; if two GameMain components exist, the one whose Awake runs last is the one
    /// reachable here.
    /// </summary>
    public static GameMain instance;

    [Header("游戏参数")]
    public bool isEnd = false;
    /// <summary>
    /// Lives left. GameReady sets it to 1 in Challenge mode and 3 otherwise, and SetLevelEnd ends
    /// the level as soon as it drops to 0 or below.
    /// </summary>
    [HideInInspector]
    public int hp = 3;
    /// <summary>
    /// Used as an index into the per-level virus and prop tables in GameHelp, so it must stay
    /// within their bounds.
    /// </summary>
    int currLevel = 1;

    /// <summary>
    /// Coins gained this level. It is sent to the server only in Challenge mode.
    /// </summary>
    int coinCount;
    /// <summary>
    /// Seconds the Challenge-mode revival panel stays open before LevelEnd moves on to GameEnd.
    /// </summary>
    public float reLifeLastTime = 5f;

    [Header("飞机")]
    public AirplaneSetting aipPlanePrefab;
    /// <summary>
    /// Live plane built from aipPlanePrefab. A new one is instantiated at the start and on each
    /// revival.
    /// </summary>
    [HideInInspector]
    public AirplaneSetting aipPlane;

	void Awake () {
        instance = this;
    }
	/// <summary>
	/// Phase 0 with a zero timer makes GameReady run its setup step on the first Update.
	/// </summary>
	void Start () {
		setTimerReady.timer.Set(0f);
		setTimerReady.phase = 0;
        MenuBgmMain.instance.SetMenuBgm(false, false);
        AudioManage.instance.PlayLoopAudio(KillVirusMusic.Bg);
	}
	
	void Update () {
        MainControl();
    }

    /// <summary>
    /// Each handler is polled once per frame, and most of them act only when setTimerReady has
    /// timed out.
    /// </summary>
    void MainControl()
    {
        switch (currState)
        {
            case GameState.GameReady:
                GameReady();
                break;
            case GameState.LevelBegin:
                GameLevelBegin();
                break;
            case GameState.LevelUpdate:
                GameLevelUpdate();
                break;
            case GameState.LevelEnd:
                GameLevelEnd();
                break;
            case GameState.LevelRelife:
                GameLevelRelife();
                break;
            case GameState.GameEnd:
                GameEnd();
                break;
        }
    }
	#region 游戏准备阶段
	/// <summary>
	/// Intro sequence. Phase 0 sets things up, 1 shows the guide, 2 runs a 3-second countdown, 3
	/// spawns the plane and shows the HUD, and 4 asks the server to start the level.
	/// </summary>
	void GameReady()
	{
		if (setTimerReady.timer.IsTimeOut())
		{
			switch (setTimerReady.phase)
			{
				//初始化数据
				case 0:
                    UIManager.instance.SetCanvasMode(RenderMode.ScreenSpaceCamera);
					UIManager.instance.HideUI();
                    UIManager.instance.DestroyPropTip();
					isEnd = false;
					// Challenge mode leaves normalScreenVirusMaxCount and the difficulty timer as
					// they are, because EntertainmentAddDifficulty only uses them in Entertainment
					// mode.
					coinCount = 0;
                    //判断是否为挑战模式
                    if (GameHelp.GetInstance().currGameType == GameType.Challenge)
                    {
                        hp = 1;
                        normalScreenVirusCount = 6;
                        crazyScreenVirusCount = 15;
                    }
                    else
                    {
                        hp = 3;
                        normalScreenVirusCount = 3;
                        normalScreenVirusMaxCount = 9;
                        crazyScreenVirusCount = 15;
                        normalScreenVirusCountTimeGap = 8f;
                        normalScreenVirusCountTimer.Set(0f);
                    }
					currLevel = GameHelp.GetInstance().currLevel;

					// Only face-motion play may show the guide. Adding 2 skips case 1, so phase 0
					// goes straight to the countdown in case 2.
					if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
					{
                        UIManager.instance.cameraViewRender.gameObject.SetActive(true);
                        FaceMotionMain.instance.fd.SetWebCamTextureObject(UIManager.instance.cameraViewRender);
                        FaceMotionMain.instance.fd.SetRenderObjectScale(GameHelp.GetIncreaseRenderScale(), GameHelp.GetAddRenderScale());
                        FaceMotionMain.instance.SetFaceMotionActive(true);

                        // The guide is shown only while showGuideTipCount is positive, and each
                        // showing uses up one count.
                        if (GameHelp.GetInstance().showGuideTipCount > 0)
                        {
                            setTimerReady.phase++;
                            GameHelp.GetInstance().showGuideTipCount--;
                        }
                        else
                        {
                            setTimerReady.phase = setTimerReady.phase + 2;
                        }
					}
					else
					{
                        setTimerReady.phase = setTimerReady.phase + 2;
					}

					UIManager.instance.bgUI.gameObject.SetActive(true);

					// Every branch waits 0.5 s before the next step, whether that next step is the
					// guide or the countdown.
					setTimerReady.timer.Set(0.5f);
					break;

				//播放提示动画
				case 1:
                    UIManager.instance.guide.SetActive(true);
                    Animator guideAnim = UIManager.instance.guide.GetComponentInChildren<Animator>();
                    if (guideAnim)
                    {
                        // Gives the guide animation a random playback speed between 0.8 and 1.4
                        // each time.
                        guideAnim.speed = Random.Range(0.8f, 1.4f);
                    }
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.GuideTip);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.GuideTip, 0f, 0.5f);
					setTimerReady.phase++;
					setTimerReady.timer.Set(5f);
					break;

				//提示消失,开始倒数计时
				case 2:
                    UIManager.instance.guide.SetActive(false);
                    UIManager.instance.countDownUI.gameObject.SetActive(true);
					// The 3-second countdown matches the 3-second timer below, so case 3 begins as
					// the display reaches zero.
					UIManager.instance.countDownUI.SetCountDownTime(3, 3f);
					setTimerReady.phase++;
					setTimerReady.timer.Set(3f);
					break;

				//开始游戏
				case 3:
					AudioManage.instance.PlayOnceAudio(KillVirusMusic.Go, 0f, 0.5f);
                    UIManager.instance.countDownUI.gameObject.SetActive(false);
                    UIManager.instance.virusCountUI.gameObject.SetActive(true);

					// The virus progress bar starts full, meaning no virus has been killed yet.
					UIManager.instance.virusCountUI.SetVirusCount(1f);

                    UIManager.instance.exitBtnUI.gameObject.SetActive(true);                       
                    // Entertainment mode shows the screenshot button and the hp display; Challenge
                    // mode shows the coin counter instead.
                    if (GameHelp.GetInstance().currGameType == GameType.Entertainment)
                    {
						UIManager.instance.screenShotBtnUI.gameObject.SetActive(true);
						UIManager.instance.ShowScreenShotTip();
                        UIManager.instance.hpUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        UIManager.instance.coinUI.gameObject.SetActive(true);
                    }

                    if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
                    {
                        UIManager.instance.airplaneLineUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        UIManager.instance.energySliderUI.superBubbleBtnUI.gameObject.SetActive(true);
                    }

                    UIManager.instance.energySliderUI.gameObject.SetActive(true);

					// The plane is parented to the UI canvas and scaled to 1.3 times the prefab
					// scale.
					aipPlane = Instantiate(aipPlanePrefab);
					aipPlane.transform.SetParent(UIManager.instance.canvas.transform);
                    aipPlane.transform.localScale = aipPlanePrefab.transform.localScale * 1.3f;
                    aipPlane.SetCurrentAirPlane(AirplaneKind.SmallAirplane);

					setTimerReady.phase++;
					setTimerReady.timer.Set(0.5f);
					break;

				case 4:
                    // The timer is disabled so GameReady does nothing more. PlayerGameStart
                    // switches the state to LevelBegin once the server answers with success.
                    StartCoroutine(PlayerGameStart(false, currLevel));
                    setTimerReady.phase++;
					setTimerReady.timer.SetEnable(false);
					break;
			}
		}
	}
	#endregion

    #region  游戏中阶段

	#region  关卡开始阶段
	/// <summary>
	/// Prepares one level: loads spawn tables and prop counts for currLevel, then pauses 1.5 s
	/// before handing over to LevelUpdate.
	/// </summary>
	void GameLevelBegin()
    {
        if (setTimerReady.timer.IsTimeOut())
        {
            switch (setTimerReady.phase)
            {
                //初始化数据
                case 0:
                    if (GameHelp.GetInstance().currGameType == GameType.Challenge)
                    {
                        UIManager.instance.SetLevelText(currLevel);
                        aipPlane.SetAirPlaneSpeed();
                    }

                    // Both tables are indexed by currLevel. A level with no entry here would
                    // throw.
                    createVirusNormalData = GameHelp.GetInstance().virusData.allVirusNormalCreateProb[currLevel];
                    createVirusCrazyData = GameHelp.GetInstance().virusData.allVirusCrazyCreateProb[currLevel];
                    createVirusNormalProb = new float[createVirusNormalData.allVirusProb.Length];
                    createVirusCrazyProb = new float[createVirusCrazyData.allVirusProb.Length];
                    Debug.Log("当前关卡:" + currLevel + "  关卡生成病毒总数量:" + createVirusNormalData.createCount + 
                              "  是否有超级病毒:" + createVirusNormalData.isHasSuperVirus + "  关卡疯狂模式生成病毒数量:" + createVirusCrazyData.createCount);
                    // Turns per-type probabilities into running totals for the roulette pick in
                    // GameLevelUpdate. For example {0.5, 0.3, 0.2} becomes {0.5, 0.8, 1.0}. The
                    // arrays are newly allocated, so each sum starts from zero.
                    for (int i = 0; i < createVirusNormalData.allVirusProb.Length; i++)
                    {
                        for (int j = 0; j <= i; j++)
                        {
                            createVirusNormalProb[i] += createVirusNormalData.allVirusProb[j];
                        }
                    }
                    for (int i = 0; i < createVirusCrazyData.allVirusProb.Length; i++)
                    {
                        for (int j = 0; j <= i; j++)
                        {
                            createVirusCrazyProb[i] += createVirusCrazyData.allVirusProb[j];
                        }
                    }

                    // Copies the level's prop counts, so CreateProp can decrement them without
                    // changing the shared GameHelp data.
                    propData.allProp = new int[GameHelp.GetInstance().propData.levelProp[currLevel].allProp.Length];
                    for (int i = 0; i < propData.allProp.Length; i++)
                    {
                        propData.allProp[i] = GameHelp.GetInstance().propData.levelProp[currLevel].allProp[i];
                    }
                    // CreateProp reads propCount as the number of props left, so it is recomputed
                    // here and after every decrement.
                    propData.TotalPropCount();
                    Debug.Log("该关卡道具数量:" + propData.propCount + "  该关卡道具生成的时间范围:" + GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMin + "-" + GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMax);
                    // The first prop appears after a random delay inside the level's configured
                    // minimum and maximum.
                    propTimer.Set(Random.Range(GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMin, GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMax));
                    // Counters and the spawn stage restart for each level. A revival goes back to
                    // LevelUpdate without passing through here, so the level continues where it
                    // stopped.
                    createVirusCount = 0;
                    crazyCreateVirusCount = 0;
                    killVirusCount = 0;
                    currCreateVirusState = CreateVirusStage.Normal;

                    setTimerReady.phase++;
                    setTimerReady.timer.Set(1.5f);
                    break;
                case 1:
                    currState = GameState.LevelUpdate;
                    setTimerReady.phase = 0;
                    setTimerReady.timer.Set(0f);
                    break;
            }
        }
    }
	#endregion

	#region 关卡进行中阶段
    /// <summary>
    /// Spawn stages only move forward: Normal, then Crazy, then Boss, then End.
    /// </summary>
    public enum CreateVirusStage{ Normal, Crazy, Boss, End}
	CreateVirusStage currCreateVirusState = CreateVirusStage.Normal;   //当前创造病毒的状态
    /// <summary>
    /// Running-total probability tables built in GameLevelBegin, one entry per virus type.
    /// </summary>
    float[] createVirusNormalProb;
	float[] createVirusCrazyProb;
    public VirusNormalCreateProb createVirusNormalData = new VirusNormalCreateProb();
    public VirusCrazyCreateProb createVirusCrazyData = new VirusCrazyCreateProb();
    /// <summary>
    /// Counts every virus made through CreateVirus, including crazy and super ones. It is compared
    /// with createVirusNormalData.createCount, the level's overall quota.
    /// </summary>
    public int createVirusCount = 0;        //生成病毒的数量
	/// <summary>
	/// Crazy-stage spawns only. It is compared with createVirusCrazyData.createCount.
	/// </summary>
	int crazyCreateVirusCount = 0;          //疯狂模式时，疯狂生成病毒的数量
    /// <summary>
    /// Read by the progress slider; this file only resets it and reads it.
    /// </summary>
    [HideInInspector]
    public int killVirusCount = 0;          //消灭病毒的数量

    /// <summary>
    /// CreateVirus adds to this list and this file never removes from it. The level ends once the
    /// quota is used and the list is empty, so removal has to happen wherever viruses die.
    /// </summary>
    [HideInInspector]
    public List<VirusSetting> allVirus = new List<VirusSetting>();

    /// <summary>
    /// Runs every frame of a level: checks for death, updates the HUD, spawns props, raises
    /// difficulty, then spawns viruses for the current stage.
    /// </summary>
    void GameLevelUpdate()
    {
        // Checked first so that nothing spawns in the frame where hp reaches zero.
        SetLevelEnd();
        if (currState == GameState.LevelEnd)
        {
            return;
        }
        SetVirusCountSlider();
        CreateProp();

		//增加难度
        EntertainmentAddDifficulty();

		// While the quota is not used up, viruses spawn by stage. Once it is used, the level waits
		// for the screen to clear.
		if (createVirusCount < createVirusNormalData.createCount)
        {
            //普通模式
            if (currCreateVirusState == CreateVirusStage.Normal)
            {
                //根据病毒的数量进入疯狂模式
                if ((createVirusNormalData.createCount - createVirusCount) <= (createVirusNormalData.createCount * 0.35f))
                {
                    currCreateVirusState = CreateVirusStage.Crazy;
                    // Resetting phase lets the Crazy block show its "viruses incoming" warning
                    // once, at phase 0.
                    setTimerReady.phase = 0;
                    setTimerReady.timer.Set(0f);
                }
                //根据屏幕中病毒的数量，生成病毒
                else
                {
                    // A new virus is added only while fewer than normalScreenVirusCount viruses
                    // are in the list, at most one per frame.
                    if (allVirus.Count < normalScreenVirusCount) {
                        // Roulette pick. The first index whose running total is at least randomNum
                        // wins. With {0.5, 0.8, 1.0} and randomNum 0.65, index 1 is chosen. The -1
                        // lower bound for index 0 lets randomNum 0 land on it.
                        float randomNum = Random.value;
                        int virusNum = -1;
                        for (int i = 0; i < createVirusNormalProb.Length; i++)
                        {
                            float lastProb = (i == 0) ? -1f : createVirusNormalProb[i - 1];
                            if (randomNum > lastProb && randomNum <= createVirusNormalProb[i])
                            {
                                virusNum = i;
                                break;
                            }
                        }

                        // The random hp between the type's minimum and maximum is cast to int.
                        int hp = (int)Random.Range(GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMin, GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMax);
                        float tempSplitProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].splitProb;
                        float tempAddHpProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].addHpProb;
                        // Spawn point: a random x within ±400, 60 units above the canvas's top
                        // edge (half its height), and z of -1.
                        Vector3 creatPos = new Vector3(Random.Range(-400f, 400f), UIManager.instance.canvasSize.y / 2 + 60, -1f);
                        CreateVirus(virusNum, hp, creatPos, tempSplitProb, tempAddHpProb);
                    }
                }
            }

            //疯狂模式
            if (currCreateVirusState == CreateVirusStage.Crazy)
            {
                if (crazyCreateVirusCount < createVirusCrazyData.createCount)
                {
                    // When at most one quota slot remains in a level that has a super virus, the
                    // stage moves to Boss. The Boss block below runs in the same frame, after this
                    // frame's crazy spawn.
                    if (createVirusNormalData.isHasSuperVirus && (createVirusNormalData.createCount - createVirusCount) <= 1)
                    {
                        currCreateVirusState = CreateVirusStage.Boss;
                    }

                    // The crazy on-screen cap of 15 is set in GameReady and never raised.
                    if (allVirus.Count < crazyScreenVirusCount) {
                        float randomNum = Random.value;
                        int virusNum = -1;
                        for (int i = 0; i < createVirusCrazyProb.Length; i++)
                        {
                            float lastProb = (i == 0) ? -1f : createVirusCrazyProb[i - 1];
                            if (randomNum > lastProb && randomNum <= createVirusCrazyProb[i])
                            {
                                virusNum = i;
                                break;
                            }
                        }

                        int hp = (int)Random.Range(GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMin, GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMax);
                        float tempSplitProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].splitProb;
                        float tempAddHpProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].addHpProb;
                        Vector3 creatPos = new Vector3(Random.Range(-400f, 400f), UIManager.instance.canvasSize.y / 2 + 60, -1f);
                        // Passing true makes CreateVirus count this spawn toward
                        // crazyCreateVirusCount as well.
                        CreateVirus(virusNum, hp, creatPos, tempSplitProb, tempAddHpProb, VirusSetting.CreateVirusWay.ControlCreate, true);
                    }
                }
                else
                {
                    // The crazy quota is used up, so the stage goes on to Boss even if the overall
                    // quota is not reached.
                    currCreateVirusState = CreateVirusStage.Boss;
                    Debug.Log("进入疯狂模式");
                }

                // Only case 0 exists, so after the warning is shown phase stays at 1 and nothing
                // more happens here.
                if (setTimerReady.timer.IsTimeOut())
                {
                    switch (setTimerReady.phase)
                    {
                        case 0:
                            UIManager.instance.SetVirusComingUI(2f);
                            Debug.Log("大量病毒来袭");
                            setTimerReady.phase++;
                            setTimerReady.timer.Set(2f);
                            break;
                    }
                }
            }

            //生成超级病毒
            if (currCreateVirusState == CreateVirusStage.Boss)
            {
                UIManager.instance.virusComingUI.gameObject.SetActive(false);
                if (createVirusNormalData.isHasSuperVirus)
                {
                    int hp = (int)Random.Range(GameHelp.GetInstance().virusData.allVirusHp[5].hpMin, GameHelp.GetInstance().virusData.allVirusHp[5].hpMax);
                    float tempSplitProb = GameHelp.GetInstance().virusData.allVirusHp[5].splitProb;
                    float tempAddHpProb = GameHelp.GetInstance().virusData.allVirusHp[5].addHpProb;
                    Vector3 creatPos = new Vector3(Random.Range(-400f, 400f), UIManager.instance.canvasSize.y / 2 + 60, -1f);
                    CreateVirus(5, hp, creatPos, tempSplitProb, tempAddHpProb);
                    currCreateVirusState = CreateVirusStage.End;
                    Debug.Log("关卡" + currLevel + "生成超级病毒");
                }
                else
                {
                    currCreateVirusState = CreateVirusStage.End;
                }
            }
            
            // In End, normal-table viruses keep spawning while the list holds at most
            // normalScreenVirusCount, until the outer quota check fails.
            if (currCreateVirusState == CreateVirusStage.End && (allVirus.Count <= normalScreenVirusCount))
            {
                float randomNum = Random.value;
                int virusNum = -1;
                for (int i = 0; i < createVirusNormalProb.Length; i++)
                {
                    float lastProb = (i == 0) ? -1f : createVirusNormalProb[i - 1];
                    if (randomNum > lastProb && randomNum <= createVirusNormalProb[i])
                    {
                        virusNum = i;
                        break;
                    }
                }

                int hp = (int)Random.Range(GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMin, GameHelp.GetInstance().virusData.allVirusHp[virusNum].hpMax);
                float tempSplitProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].splitProb;
                float tempAddHpProb = GameHelp.GetInstance().virusData.allVirusHp[virusNum].addHpProb;
                Vector3 creatPos = new Vector3(Random.Range(-400f, 400f), UIManager.instance.canvasSize.y / 2 + 60, -1f);
                CreateVirus(virusNum, hp, creatPos, tempSplitProb, tempAddHpProb);
            }
        }
        else
        {
            // Quota reached: the level ends only after every virus has left allVirus.
            if (allVirus.Count <= 0)
            {
                currState = GameState.LevelEnd;
                setTimerReady.phase = 0;
                setTimerReady.timer.Set(0f);
            }
        }
    }
    #endregion

    #region  关卡结束
    /// <summary>
    /// Level end sequence. Phase 0 stops the music, 1 shows win or loss for 4 s, 2 chooses what
    /// follows, and 3 moves to GameEnd.
    /// </summary>
    void GameLevelEnd()
    {
        if (setTimerReady.timer.IsTimeOut())
        {
            switch (setTimerReady.phase)
            {
                //游戏结束，判断游戏胜负
                case 0:
                    // Setting this first means hits that arrive during the result screens no
                    // longer reduce hp.
                    isEnd = true;
                    AudioManage.instance.StopLoopAudio(KillVirusMusic.Bg, true);

                    setTimerReady.phase++;
                    setTimerReady.timer.Set(0.5f);
                    break;

                case 1:
                    // A win is hp above zero. Props still on screen are destroyed only on a win.
                    if (hp > 0)
                    {
                        UIManager.instance.gameEndUI.gameObject.SetActive(true);
                        UIManager.instance.gameEndUI.SetResult(true);

                        AudioManage.instance.PlayOnceAudio(KillVirusMusic.VictoryBg);
                        AudioManage.instance.PlayOnceAudio(KillVirusMusic.Victory);

                        for (int i = 0; i < allPropList.Count; i++)
                        {
                            // Destroyed Unity objects test false, so entries already removed in
                            // play are skipped.
                            if (allPropList[i])
                            {
                                Destroy(allPropList[i].gameObject);
                            }
                        }
                        allPropList.Clear();
                    }
                    else
                    {
                        UIManager.instance.gameEndUI.gameObject.SetActive(true);
                        UIManager.instance.gameEndUI.SetResult(false);

                        AudioManage.instance.PlayOnceAudio(KillVirusMusic.DefeatBg);
                        AudioManage.instance.PlayOnceAudio(KillVirusMusic.Defeat);
                    }

                    setTimerReady.phase++;
                    setTimerReady.timer.Set(4f);
                    break;

                //设置结局UI
                case 2:
                    UIManager.instance.gameEndUI.HideResultEffect();

                    //如果正在截屏则暂停截屏
                    if (ScreenRecordingMain.instance.currScreenShot == ScreenRecordingMain.ScreenShotState.BeginScreenShot)
                    {
                        ScreenRecordingMain.instance.ClickScreenShotBtn();
                    }

                    //判断是否为挑战模式
                    if (GameHelp.GetInstance().currGameType == GameType.Challenge)
                    {
                        //挑战模式,判定胜利
                        if (hp > 0)
                        {
                            // The timer is disabled, so the state waits here until
                            // SetPlayNextLevel is called.
                            UIManager.instance.gameEndUI.SetSuccessPanel(currLevel, coinCount);
                            setTimerReady.timer.SetEnable(false);
                        }
                        //挑战模式，判定失败
                        else
                        {
                            // The revival window lasts reLifeLastTime seconds. If SetPlayerRelife
                            // is not called before it runs out, case 3 moves to GameEnd.
                            UIManager.instance.gameEndUI.ShowRelifePanel(reLifeLastTime);
                            UIManager.instance.gameEndUI.SetRelifeCountdownTime(true);

							setTimerReady.phase++;
							setTimerReady.timer.Set(reLifeLastTime);
						}
                    }
                    else
                    {
                        // Entertainment mode reports the result right away with a multiplier of 0.
                        // On success PlayerGameEnd itself switches to GameEnd.
                        StartCoroutine(PlayerGameEnd(0));
                        setTimerReady.phase++;
                        setTimerReady.timer.SetEnable(false);
                    }
                    break;

                case 3:
                    currState = GameState.GameEnd;
                    setTimerReady.phase = 0;
                    setTimerReady.timer.Set(0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Has effect only during LevelEnd. mult is sent as the diploid_coin field of the clearance
    /// report.
    /// </summary>
    public void SetPlayNextLevel(int mult = 1)
    {
        if (currState == GameState.LevelEnd)
        {
            UIManager.instance.gameEndUI.HideWaitPanel();
            StartCoroutine(PlayerGameEnd(mult));
        }
    }

    /// <summary>
    /// true restarts the revival countdown from gameEndUI.relifeLastTime. false disables the timer,
    /// so LevelEnd cannot reach case 3 while it waits.
    /// </summary>
    public void WaitRelifeAdFinish(bool isEnable)
    {
        if (isEnable)
        {
            setTimerReady.timer.Set(UIManager.instance.gameEndUI.relifeLastTime);
        }
        else
        {
            setTimerReady.timer.SetEnable(isEnable);
        }
        UIManager.instance.gameEndUI.SetRelifeCountdownTime(isEnable);
        Debug.Log("Timer:" + isEnable.ToString() + ",复活倒计时:" + UIManager.instance.gameEndUI.relifeLastTime);
    }

    /// <summary>
    /// Has effect only during LevelEnd. It undoes isEnd, restarts the background music and hands
    /// over to GameLevelRelife.
    /// </summary>
    public void SetPlayerRelife()
    {
        if (currState == GameState.LevelEnd)
        {
			UIManager.instance.gameEndUI.HideWaitPanel();

			isEnd = false;
			AudioManage.instance.PlayLoopAudio(KillVirusMusic.Bg);
			currState = GameState.LevelRelife;
			setTimerReady.phase = 0;
			setTimerReady.timer.Set(0f);
        }
    }

    /// <summary>
    /// Runs for a single frame. The player gets 1 life and a new plane that is invincible for 3 s,
    /// and the spawn counters are left as they were.
    /// </summary>
    void GameLevelRelife()
    {
        hp = 1;

        //生成战机
        aipPlane = Instantiate(aipPlanePrefab);
        aipPlane.transform.SetParent(UIManager.instance.canvas.transform);
        // The revived plane keeps the prefab's own scale, without the 1.3 factor used at the
        // start.
        aipPlane.transform.localScale = aipPlanePrefab.transform.localScale;
        aipPlane.SetInvincle(true, 3f);
        aipPlane.SetCurrentAirPlane(AirplaneKind.SmallAirplane);

        currState = GameState.LevelUpdate;
        setTimerReady.phase = 0;
        setTimerReady.timer.Set(0f);
    }
	#endregion

    #region  游戏结束
	/// <summary>
	/// phase is incremented after the scene load starts, so the load is requested only once.
	/// </summary>
	void GameEnd()
    {
        if (setTimerReady.timer.IsTimeOut())
        {
            switch (setTimerReady.phase)
            {
                //切换场景
                case 0:
                    if (GameHelp.GetInstance().currGameType == GameType.Entertainment)
                    {
                        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
                        {
                            FaceMotionClose();
                        }

                        if (ScreenRecordingMain.instance.currScreenShot == ScreenRecordingMain.ScreenShotState.Null)
                        {
                            StartCoroutine(LoadScene("GameMenu"));
                        }
                        else
                        {
                            StartCoroutine(LoadScene("GameMenu"));
                        }
                    }
                    else
                    {
                        // Challenge mode returns to level selection; Entertainment mode goes back
                        // to the menu.
                        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
                        {
                            FaceMotionClose();
                        }
                        StartCoroutine(LoadScene("GameSelectLevel"));
                    }
                    setTimerReady.phase++;
                    break;
            }
        }
    }

	public void FaceMotionClose()
	{
		FaceMotionMain.instance.SetFaceMotionActive(false);
	}
    #endregion

    #endregion

    //设置关卡是否结束
    void SetLevelEnd()
	{
		if(hp <= 0)
        {
            currState = GameState.LevelEnd;
            setTimerReady.phase = 0;
            setTimerReady.timer.Set(0f);
        }
	}

	//设置病毒生成的进度条
	void SetVirusCountSlider()
	{
        // Fraction of the quota not yet killed. With a quota of 20 and 5 kills it gives 15 / 20 =
        // 0.75.
        UIManager.instance.virusCountUI.SetVirusCount((float)(createVirusNormalData.createCount - killVirusCount) / createVirusNormalData.createCount);
	}

	//娱乐模式增加难度
    int normalScreenVirusCount;
    float normalScreenVirusCountTimeGap;
    Cp_Timer normalScreenVirusCountTimer = new Cp_Timer();
	int normalScreenVirusMaxCount;
	int crazyScreenVirusCount;
    /// <summary>
    /// Entertainment mode only: the cap rises by 1 each time the timer runs out, up to the maximum.
    /// Starting at 3 with an 8 s gap, it becomes 4 at once (the timer was set to 0), then reaches 9
    /// after 40 more seconds.
    /// </summary>
    void EntertainmentAddDifficulty()
    {
        if(GameHelp.GetInstance().currGameType == GameType.Entertainment)
        {
            if (normalScreenVirusCountTimer.IsTimeOut())
            {
                normalScreenVirusCount++;
                normalScreenVirusCount = Mathf.Min(normalScreenVirusCount, normalScreenVirusMaxCount);
                normalScreenVirusCountTimer.Set(normalScreenVirusCountTimeGap);
            }
        }
    }    

    #region 生成障碍物,通过玩家情况生成
    [Header("病毒")]
    public VirusSetting[] virusPrefab;

    /// <summary>
    /// Turns a type index into a virus on the canvas. An index outside 0 to 5 creates nothing and
    /// leaves every counter unchanged.
    /// </summary>
    public void CreateVirus(int virus, int hp, Vector3 creatPos, float splitProb, float addHpProb, VirusSetting.CreateVirusWay createWay = VirusSetting.CreateVirusWay.ControlCreate, bool isCrazyMode = false)
    {
        VirusKind kind = VirusKind.SmallVirus;
        VirusSetting newVirus = null;
        switch (virus)
        {
            case 0:
                kind = VirusKind.MiniVirus;
                newVirus = Instantiate(virusPrefab[0]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[0].transform.localScale;
                newVirus.currVirus = kind;
                break;
            case 1:
                kind = VirusKind.SmallVirus;
                newVirus = Instantiate(virusPrefab[1]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[1].transform.localScale;
                newVirus.currVirus = kind;
                break;
            case 2:
                kind = VirusKind.MiddleVirus;
                newVirus = Instantiate(virusPrefab[2]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[2].transform.localScale;
                newVirus.currVirus = kind;
                break;
            case 3:
                kind = VirusKind.BigVirus;
                newVirus = Instantiate(virusPrefab[3]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[3].transform.localScale;
                break;
            case 4:
                kind = VirusKind.HugeVirus;
                newVirus = Instantiate(virusPrefab[4]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[4].transform.localScale;
                break;
            case 5:
                kind = VirusKind.SupreVirus;
                newVirus = Instantiate(virusPrefab[5]);
                newVirus.transform.SetParent(UIManager.instance.canvas.transform);
                newVirus.transform.localScale = virusPrefab[5].transform.localScale;
                break;
        }

        if (newVirus)
        {
            // Every virus is scaled by GameHelp.entertainmentBigger on top of its prefab scale.
            newVirus.transform.localScale *= GameHelp.entertainmentBigger;
            newVirus.transform.localPosition = creatPos;
            //在配备病毒虚弱的buff拾取道具时，所有病毒血量降低
            if (aipPlane.ContainOneBuff(PropAddBuff.VirusWeakBuff))
            {
                // With the weak buff active, hp is cut by 10% and truncated; for example 15
                // becomes 13.
                newVirus.hp = (int)(hp * 0.9f);
            }
            else
            {
                newVirus.hp = hp;
            }

            newVirus.addHpProb = addHpProb;
            newVirus.splitProb = splitProb;
            // Cases 3 to 5 get their kind assigned only here.
            newVirus.currVirus = kind;
            newVirus.currCreateVirus = createWay;

            // Both counters rise only when a virus was actually created, so the stage thresholds
            // count real spawns.
            allVirus.Add(newVirus);
            createVirusCount++;
            if (isCrazyMode)
            {
                crazyCreateVirusCount++;
            }
        }
    }

    #endregion

    #region 生成道具
    [Header("道具")]
    public PropSignUISetting[] gamePropPrefab;
    public GameBuffSetting gameBuffPrefab;

    [Header("游戏特效")]
    public GameObject[] hitVirusEffect;

    /// <summary>
    /// Per-level copy of the prop counts, filled in GameLevelBegin.
    /// </summary>
    GamePropCount propData = new GamePropCount();
    Cp_Timer propTimer = new Cp_Timer();
    [HideInInspector]
    public List<PropSignUISetting> allPropList = new List<PropSignUISetting>();
    /// <summary>
    /// Spawns at most one prop per timer expiry. The timer is then re-armed with a new random delay
    /// from the level's range.
    /// </summary>
    void CreateProp()
    {
        if (propTimer.IsTimeOut() && propData.propCount > 0)
        {            
            int createIndex = 0;

            //遍历所有道具，找到1个当前关卡还有存在数量的道具, 然后生成它。
            do {
                // Keeps drawing random indices until one with a positive count comes up. This
                // relies on propCount > 0 meaning at least one entry is still positive.
                createIndex = Random.Range(0, propData.allProp.Length);
            }while(propData.allProp[createIndex] <= 0);

            propData.allProp[createIndex]--;
            propData.TotalPropCount();
            propTimer.Set(Random.Range(GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMin, GameHelp.GetInstance().propData.levelProp[currLevel].cratePropTimeMax));

            PropSignUISetting newProp = Instantiate(gamePropPrefab[createIndex]);
            newProp.transform.SetParent(UIManager.instance.canvas.transform);
            newProp.transform.localScale = gamePropPrefab[createIndex].transform.localScale;
            // Like viruses, props get the entertainment scale factor and spawn above the top edge
            // of the canvas.
            newProp.transform.localScale *= GameHelp.entertainmentBigger;

            Vector3 creatPos = new Vector3(Random.Range(-400f, 400f), UIManager.instance.canvasSize.y / 2 + 60, -1f);
            newProp.transform.localPosition = creatPos;

            Debug.Log("生成了道具:" + gamePropPrefab[createIndex].name);

            allPropList.Add(newProp);
        }
    }
	#endregion

	//设置血量
	public void ReduceHp()
	{
		// Hits are ignored once the level has ended.
		if (isEnd)
		{
			return;
		}

        // At 0 the plane is set dead, and SetLevelEnd moves to LevelEnd on the next frame.
        // Surviving hits give 3 s of invincibility.
        hp--;

        //播放飞机受伤震动提示动画
		UIManager.instance.hpUI.SetHp(hp, true);

		// The AirplaneSetting is looked up in the plane's children, and a missing component is
		// skipped.
		AirplaneSetting airplaneSetting = aipPlane.GetComponentInChildren<AirplaneSetting>();
		if (hp > 0)
        {
            if (airplaneSetting)
            {
                airplaneSetting.SetInvincle(true, 3f);
            }
		}
        else
        {
            if (airplaneSetting)
            {
                airplaneSetting.SetDead();
            }
        }
	}

    //增加金币
    public void AddCoin(int addNum)
    {
        // Negative amounts work too; PlayerGameStart passes -coinCount to bring the total back to
        // zero.
        coinCount += addNum;
        UIManager.instance.coinUI.SetCoinText(coinCount, false);
    }

    //通关：返回数据
    IEnumerator PlayerGameEnd(int mult, float delay = 0)
    {
        UIManager.instance.SetLoadingMask(true);
        yield return new WaitForSeconds(delay);
    
        WWWForm form = new WWWForm();

        form.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
        form.AddField("game_type", 1);

        // Entertainment mode always reports level 1, 0 coins and schema 0; Challenge mode sends
        // the real level, its coins and schema 1.
        if (GameHelp.GetInstance().currGameType == GameType.Entertainment)
        {
            form.AddField("game_level", 1);
            form.AddField("gold_coin_win", 0);
            form.AddField("game_schema", 0);

        }
        else
        {
            form.AddField("game_level", currLevel);
            form.AddField("gold_coin_win", coinCount);
            form.AddField("game_schema", 1);

        }
        form.AddField("diploid_coin", mult);
        // randomCode comes from the latest gameStart response and ties this report to that start.
        form.AddField("randomCode", GameHelp.GetInstance().playerInfo.randomCode);

        WWW www = new WWW("http://"+ GameHelp.url + "/api/uploadGameClearance", form);
        // The request is polled once per frame until it finishes.
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return www;

        string responseString;
		// On a network error the loading mask stays on, the state is not changed, and the tip
		// offers only quitting.
		if (www.error != null)
		{
			responseString = "error :" + www.error;
			GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2f);
			Debug.Log("玩家游戏通关接口：网络无效, 请验查系统网络");
		}
		else
		{
			responseString = www.text;
			Debug.Log("玩家游戏通关接口receive: " + responseString);

			JsonData jsonData = JsonMapper.ToObject(responseString);
			// The server returns "0" in code for success; any other code shows its msg and stops,
			// as a network error does.
			if (jsonData["code"].ToString() != "0")
			{
				Debug.Log("玩家游戏通关接口：" + jsonData["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(jsonData["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2f);
            }
			else
			{
                UIManager.instance.SetLoadingMask(false);

                if (GameHelp.GetInstance().currGameType == GameType.Entertainment)
                {
                    currState = GameState.GameEnd;
                    setTimerReady.phase = 0;
                    setTimerReady.timer.Set(0f);
                }
                else
                {
                    GameHelp.GetInstance().playerInfo.coinCount = int.Parse(jsonData["info"]["cumulative_gold_coin"].ToString());
                    GameHelp.GetInstance().playerInfo.gameLevel = int.Parse(jsonData["info"]["game_level"].ToString());
                    // Example with totalLevel 10: level 8 goes on to 9, while level 9 fails the
                    // check and goes to GameEnd.
                    if (currLevel < GameHelp.GetInstance().totalLevel - 1)
                    {
                        currLevel++;
                        GameHelp.GetInstance().currLevel = currLevel;
                        // Passing true starts the next level with a full reset of coins, hp and
                        // energy.
                        StartCoroutine(PlayerGameStart(true, currLevel));
                    }
                    else
                    {
                        currState = GameState.GameEnd;
                        setTimerReady.phase = 0;
                        setTimerReady.timer.Set(0f);
                    }
                }
			}
		}

		// The request is disposed on every path once the response has been handled.
		if (www != null)
		{
			www.Dispose();
		}
	}

    //开始游戏：返回数据
    IEnumerator PlayerGameStart(bool isResetData, int gameLevel, float delay = 0)
    {
        UIManager.instance.SetLoadingMask(true);
        yield return new WaitForSeconds(delay);

		WWWForm form = new WWWForm();
		form.AddField("associated_device_code", GameHelp.deviceUniqueIdentifier);
		form.AddField("game_type", 1);

        if (GameHelp.GetInstance().currGameType == GameType.Entertainment)
        {
			form.AddField("game_level", 1);
			form.AddField("game_schema", 0);
        }
        else{
			form.AddField("game_level", gameLevel);
			form.AddField("game_schema", 1);
        }

        WWW www = new WWW("http://"+ GameHelp.url + "/api/gameStart", form);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return www;

        string responseString;
        if (www.error != null)
        {
            responseString = "error :" + www.error;
            GameTipManager.instance.ShowTipDetail("网络无效，请验查系统网络，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2f);
            Debug.Log("游戏开始接口：网络无效, 请验查系统网络");
        }
        else
        {
            responseString = www.text;
            Debug.Log("游戏开始接口receive: " + responseString);

            JsonData jsonData = JsonMapper.ToObject(responseString);
            if (jsonData["code"].ToString() != "0")
            {
                Debug.Log("游戏开始接口：" + jsonData["msg"].ToString());
                GameTipManager.instance.ShowTipDetail(jsonData["msg"].ToString() + "，请退出游戏后重新登录。", GameTipState.ApplicateQuit, 2f);
            }
            else
            {
                UIManager.instance.SetLoadingMask(false);

                GameHelp.GetInstance().playerInfo.randomCode = jsonData["randomCode"].ToString();
                // Only a move to the next level uses the reset; the first start relies on
                // GameReady's setup instead.
                if (isResetData)
                {
                    isEnd = false;

					// Subtracting the current total zeroes the coins and refreshes the coin UI in
					// one call.
					AddCoin(-coinCount);

                    // The next Challenge level starts with the single life used in Challenge mode.
                    hp = 1;
                    UIManager.instance.hpUI.SetHp(hp, false);

                    UIManager.instance.energySliderUI.ResetEnergySlider();
                    UIManager.instance.energySliderUI.ResetMouthTip();
					AudioManage.instance.PlayLoopAudio(KillVirusMusic.Bg);
				}

				// Reaching LevelBegin with phase 0 makes GameLevelBegin load the new level's
				// tables on the next frame.
				currState = GameState.LevelBegin;
				setTimerReady.phase = 0;
				setTimerReady.timer.Set(0f);
			}
		}

		if (www != null)
		{
			www.Dispose();
		}
    }

    //转换场景
    public IEnumerator LoadScene(string sceneName, float delay = 0)
    {
		yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}
