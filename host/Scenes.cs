// The host's scenes, built in code as the Unity scenes would hold them and registered under the
// names the scripts load. Objects are named after the field that holds them or their script, and
// buttons after the handler they call, so that the host's commands and SendMessage find them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

static partial class Scenes
{
    /// <summary>
    /// Maps each scene name the scripts load to the method that builds it; GameMain's builder is
    /// GameMainScene.
    /// </summary>
    public static void Register()
    {
        UnityPlayer.RegisterScene("GameBegin", GameBegin);
        UnityPlayer.RegisterScene("GameRegister", GameRegister);
        UnityPlayer.RegisterScene("GameMenu", GameMenu);
        UnityPlayer.RegisterScene("GameSelectMode", GameSelectMode);
        UnityPlayer.RegisterScene("GameSelectLevel", GameSelectLevel);
        UnityPlayer.RegisterScene("GameLoading", GameLoading);
        UnityPlayer.RegisterScene("GameLeaderboard", GameLeaderboard);
        UnityPlayer.RegisterScene("GameSaveVideo", GameSaveVideo);
        UnityPlayer.RegisterScene("GameMain", GameMainScene);
    }

    static void GameBegin()
    {
        GameBeginMain begin = Add<GameBeginMain>("GameBeginMain");
        // Six table file names, and six avatar textures, avatar0 to avatar5, one for each
        // ClickOneImageBtn in GameRegister.
        begin.excelName = new[] { "VirusHp.csv", "VirusNormalCreate.csv", "VirusCrazyCreate.csv", "Prop.csv", "Speed.csv", "Attack.csv" };
        begin.playerImgGrop = Enumerable.Range(0, 6).Select(i => new Texture2D(200, 200) { name = "avatar" + i }).ToList();
        Add<AdMain>("AdMain");
        Add<GameHeartbeatBag>("GameHeartbeatBag");

        GameTip tip = UnityPlayer.Prefab(Add<GameTip>("GameTip"));
        Image("backdrop", tip.transform);
        Image panel = Image("panel", tip.transform, "tip_panel");
        tip.info = Text("info", panel.transform);
        // The explicit names let the click command tell sureBtn from exitBtn, yet both call
        // ClickSureBtn with the tip's own GameObject as argument.
        tip.sureBtn = Button("sureBtn", panel.transform, tip, "ClickSureBtn", tip.gameObject).gameObject;
        tip.exitBtn = Button("exitBtn", panel.transform, tip, "ClickSureBtn", tip.gameObject).gameObject;
        Add<GameTipManager>("GameTipManager").tipPrefab = tip;

        // Record sprites by index: 0 idle, 1 on; GameMain's record button starts on record_idle.
        Add<ScreenRecordingMain>("ScreenRecordingMain").screenShotSprite = new[] { Sprite("record_idle"), Sprite("record_on") };
        MenuBgmMain bgm = Add<MenuBgmMain>("MenuBgmMain");
        bgm.menuBgm = bgm.gameObject.AddComponent<AudioSource>();
        // A 60 s looping clip; while it plays, show lists MenuBgm under loops.
        bgm.menuBgm.clip = Clip("MenuBgm", 60f);
        bgm.menuBgm.loop = true;

        FaceMotionMain face = Add<FaceMotionMain>("FaceMotionMain");
        // The detector object starts inactive under FaceMotionMain; FaceMotionMain keeps its
        // component in fd, and faceMotinGameScript keeps the same object as faceDetector.
        GameObject detector = Go("faceDetector", face.transform, false);
        face.fd = detector.AddComponent<FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim>();
        face.gameObject.AddComponent<faceMotinGameScript>().faceDetector = detector;
    }

    static void GameRegister()
    {
        GameRegisterMain main = Add<GameRegisterMain>("GameRegisterMain");
        Transform ui = Canvas().transform;
        main.playerImgUI = Image("playerImgUI", ui, "avatar0");
        main.playerNameUI = Add<InputField>("playerNameUI", ui);
        // onEndEdit calls InputPlayerNameEnd, so the host's type playerNameUI NAME command reaches
        // it.
        main.playerNameUI.onEndEdit.AddPersistentCall(main, "InputPlayerNameEnd");
        Button(ui, main, "ClickChangePlayerImageBtn");
        main.playerImgGropUI = Go("playerImgGropUI", ui);
        // Six buttons named ClickOneImageBtn0 to ClickOneImageBtn5, each passing its index 0 to 5
        // to the handler.
        for (int i = 0; i < 6; i++) Button(main.playerImgGropUI.transform, main, "ClickOneImageBtn", i);
        Button(main.playerImgGropUI.transform, main, "ClickImageSureBtn");
        main.registerBtnUI = Button(ui, main, "ClickRegisterBtn");
        // Active from the start here, while GameSelectMode's mask starts inactive.
        main.loadingMask = Go("loadingMask", ui);
    }

    static void GameMenu()
    {
        GameMenuMain main = Add<GameMenuMain>("GameMenuMain");
        Transform ui = Canvas().transform;
        Image bg = Image("ChangeUIBg", ui);
        // Backgrounds by index: 0 the 9x16 sprite, 1 the 18x39 one, in ScreenResolution's order.
        bg.gameObject.AddComponent<ChangeUIBg>().bgList = new[] { Sprite("menu_bg_9x16"), Sprite("menu_bg_18x39") }.ToList();
        main.coinTextUI = Text("coinTextUI", ui);
        // Five buttons, each named after and calling the GameMenuMain handler of that name.
        foreach (string handler in new[] { "ClickLeaderboardBtn", "ClickSettingBtn", "ClickEntertainmentModeBtn", "ClickChallengeModeBtn", "ClickAdBtn" })
            Button(ui, main, handler);
    }

    static void GameSelectMode()
    {
        GameSelectModeMain main = Add<GameSelectModeMain>("GameSelectModeMain");
        Transform ui = Canvas().transform;
        // ClickModeBtn1 to ClickModeBtn3 pass 1 to 3, the PlayGameMode values FaceMotion, Gyro and
        // PhoneTouch; modeBtnList[0] is the button for 1.
        main.modeBtnList = Enumerable.Range(1, 3).Select(i => Button(ui, main, "ClickModeBtn", i)).ToList();
        main.loadingMask = Go("loadingMask", ui, false);
    }

    static void GameSelectLevel()
    {
        GameSelectLevelMain main = Add<GameSelectLevelMain>("GameSelectLevelMain");
        Transform ui = Canvas().transform;
        // Three digit images for the highest level, hundreds to ones, and the ten digit sprites
        // num0 to num9 to put in them.
        main.maxLevelImgUI = Digits("maxLevelImgUI", ui).ToList();
        main.levelScrollUI = Scroll("levelScrollUI", ui);
        main.numList = Sprites("num", 10);
        Button(ui, main, "ClickReturnBtn");

        // The level item prefab, with its Button and Image on the root; levelImgList holds locked
        // at 0 and open at 1.
        SelectLeveItem item = UnityPlayer.Prefab(Add<SelectLeveItem>("SelectLeveItem"));
        item.button = item.gameObject.AddComponent<Button>();
        item.gameObject.AddComponent<Image>();
        item.levelImgUI = Image("levelImgUI", item.transform);
        item.levelImgList = new[] { Sprite("level_locked"), Sprite("level_open") }.ToList();
        item.completeImgUI = Image("completeImgUI", item.transform, "tick");
        item.lockImgUI = Image("lockImgUI", item.transform, "lock");
        item.levelNumImgUI = Digits("levelNumImgUI", item.transform).ToList();
        main.levelPrefab = item;
    }

    static void GameLoading()
    {
        GameLoadingMain main = Add<GameLoadingMain>("GameLoadingMain");
        Transform ui = Canvas().transform;
        main.slider = Image("slider", ui, "loading_bar");
        main.progressText = Text("progressText", ui);
        // The loading scene always leads on to GameMain.
        main.nextSceneName = "GameMain";
    }

    /// <summary>
    /// One leaderboard row, used both for the item prefab, with no parent, and for the player's own
    /// row in each panel. Medals are indexed 0 to 2 for first to third; the avatar sits in a fixed
    /// 120 by 120 box.
    /// </summary>
    static LeaderboardItem LeaderboardRow(string name, Transform parent)
    {
        LeaderboardItem row = Add<LeaderboardItem>(name, parent);
        row.rankingImgUI = Image("rankingImgUI", row.transform);
        row.rankingImgList = new[] { Sprite("medal_1st"), Sprite("medal_2nd"), Sprite("medal_3rd") }.ToList();
        row.rankingTextUI = Text("rankingTextUI", row.transform);
        GameObject box = Go("playerImgBox", row.transform);
        box.GetComponent<RectTransform>().sizeDelta = new Vector2(120f, 120f);
        row.playerImgUI = Image("playerImgUI", box.transform);
        row.playerNameTextUI = Text("playerNameTextUI", row.transform);
        row.scoreTextUI = Text("scoreTextUI", row.transform);
        return row;
    }

    static void GameLeaderboard()
    {
        GameLeaderboardMain main = Add<GameLeaderboardMain>("GameLeaderboardMain");
        Transform ui = Canvas().transform;
        // The row prefab is a root of its own, outside the canvas.
        main.itemPrefab = UnityPlayer.Prefab(LeaderboardRow("LeaderboardItem", null));
        main.levelTitleUI = Image("levelTitleUI", ui);
        // Title sprites by index: 0 off, 1 on, for both tabs.
        main.levelTitleList = new[] { Sprite("level_title_off"), Sprite("level_title_on") }.ToList();
        main.coinTitleUI = Image("coinTitleUI", ui);
        main.coinTitleList = new[] { Sprite("coin_title_off"), Sprite("coin_title_on") }.ToList();
        // Each panel holds its scroll list and the player's own row, myLevelItem or myCoinItem.
        main.levelPanel = Go("levelPanel", ui);
        main.levelScrollUI = Scroll("levelScrollUI", main.levelPanel.transform);
        main.myLevelItem = LeaderboardRow("myLevelItem", main.levelPanel.transform);
        main.coinPanel = Go("coinPanel", ui);
        main.coinScrollUI = Scroll("coinScrollUI", main.coinPanel.transform);
        main.myCoinItem = LeaderboardRow("myCoinItem", main.coinPanel.transform);
        main.loadingMask = Go("loadingMask", ui);
        foreach (string handler in new[] { "ClickLevelPanelBtn", "ClickCoinPanelBtn", "ClickReturnBtn" })
            Button(ui, main, handler);
    }

    /// <summary>
    /// GameSaveVideo holds only its script, with no canvas or buttons.
    /// </summary>
    static void GameSaveVideo() => Add<GameSaveVideoMain>("GameSaveVideoMain");
}
