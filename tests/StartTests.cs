using Xunit;
using static Play;

// Jobs 1 to 4 and 14: start-up, registration, heartbeat, menu, tips.
public class StartTests : IClassFixture<ServerStandIn>
{
    readonly ServerStandIn server;
    public StartTests(ServerStandIn server) { this.server = server; }

    [Fact]
    public void NewDeviceRegistersAndReachesTheMenu_KnownDeviceGoesStraightThere()
    {
        string device = Device();
        string first = server.Run(device, "wait 1", "show", "click ClickRegisterBtn", "type playerNameUI    ", "click ClickRegisterBtn",
            "click ClickChangePlayerImageBtn", "show", "click ClickOneImageBtn3", "click ClickImageSureBtn", "show",
            "type playerNameUI Ann", "click ClickRegisterBtn", "wait 1", "show");
        Assert.Contains("游戏总关卡:6", first);
        Assert.Contains("== scene GameRegister", first);
        Assert.Equal(2, Count(first, "no active button ClickRegisterBtn"));
        string[] shows = Shows(first);
        // The avatar picker lists its buttons before confirming and is gone after, leaving avatar3
        // as the chosen picture.
        Assert.Contains("ClickOneImageBtn5", shows[1]);
        Assert.DoesNotContain("ClickOneImageBtn5", shows[2]);
        Assert.Contains("playerImgUI sprite=avatar3", shows[2]);
        string menu = LastShow(first);
        Assert.Contains("== scene GameMenu", menu);
        Assert.Contains("coinTextUI text=\"0\"", menu);
        Assert.Contains("loops: MenuBgm", menu);
        Assert.DoesNotContain("ClickOneImageBtn", menu);
        Assert.Contains("/api/register associated_device_code=" + device + " nickname=Ann", server.Log);

        // The same device in a new run is known, so it goes straight to the menu with no
        // registration scene.
        string second = server.Run(device, "wait 1", "show");
        Assert.Contains("== scene GameMenu", LastShow(second));
        Assert.DoesNotContain("GameRegister", second);
    }

    [Fact]
    public void AMissingTableLeavesTheOthersToTheirOwnParsers()
    {
        // Copies the host's folder into a temporary one, leaving out Prop.csv from the data
        // folder.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string data = Directory.CreateDirectory(Path.Combine(folder, "assets", "PlayerData")).FullName;
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "assets", "PlayerData")))
            if (Path.GetFileName(file) != "Prop.csv") File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
        using (Session s = new Session(server.Port, Device(), hostFolder: folder))
        {
            string output = s.Do("wait 1", "show");
            // The missing file is named in the output, yet the level table still loads (six
            // levels) and start-up reaches registration.
            Assert.Contains("Prop.csv", output);
            Assert.Contains("游戏总关卡:6", output);
            Assert.Contains("== scene GameRegister", output);
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void HeartbeatEverySixtySecondsAfterLogin()
    {
        string device = Device();
        server.Run(device, Register);
        // A run of 59 seconds sends no heartbeat. A run of 125 seconds sends two, at 60 and 120
        // seconds after login.
        server.Run(device, "wait 59");
        Assert.Equal(0, Count(server.Log, "playerHeartbeat associated_device_code=" + device));
        server.Run(device, "wait 125");
        Assert.Equal(2, Count(server.Log, "playerHeartbeat associated_device_code=" + device));
    }

    [Fact]
    public void MenuButtonsOpenTheirScenes()
    {
        string device = Device();
        server.Run(device, Register);
        // This player never chose a mode, so the challenge button leads to mode selection and
        // ClickModeBtn2 to loading.
        string output = server.Run(device, "wait 1", "click ClickLeaderboardBtn", "wait 1", "show", "click ClickReturnBtn", "wait 1",
            "click ClickAdBtn", "wait 1", "show", "send GameSaveVideoMain SaveVideoAdPlayFinish 1", "wait 1", "show",
            "click ClickChallengeModeBtn", "wait 1", "show", "click ClickModeBtn2", "wait 1", "show");
        string[] shows = Shows(output);
        Assert.StartsWith("GameLeaderboard", shows[0]);
        Assert.StartsWith("GameSaveVideo", shows[1]);
        Assert.StartsWith("GameMenu", shows[2]);
        Assert.StartsWith("GameSelectMode", shows[3]);
        Assert.StartsWith("GameLoading", shows[4]);
    }

    [Fact]
    public void AutoClosingTipGoesAfterItsTime()
    {
        // The stop-recording callback's tip is gone within 1.5 seconds with no click.
        string output = server.Run(Device(), "wait 1", "send ScreenRecordingMain StopRecordingCallBack saved", "wait 1", "show", "wait 1.5", "show");
        string[] shows = Shows(output);
        Assert.Contains("info text=\"saved\"", shows[0]);
        Assert.DoesNotContain("GameTip(Clone)", shows[1]);
    }
}

// The error paths the start rests on: no server, a server's error code, a failed heartbeat.
public class StartErrorTests
{
    /// <summary>
    /// A known player with 1250 coins, level 3 and mode 3.
    /// </summary>
    const string Known = "{\"code\":0,\"info\":{\"id\":7,\"nickname\":\"Kim\",\"head_portrait\":2,\"cumulative_gold_coin\":1250,\"game_level\":3,\"operation_type\":3}}";

    [Fact]
    public void NoServerGivesAQuitTipWhoseButtonQuits()
    {
        // A freshly freed port has nothing listening, so the login fails.
        string output = Host(FreePort(), Device(), new[] { "wait 1", "show", "click exitBtn", "wait 1", "show" });
        Assert.Contains("exitBtn sprite=button [button]", output);
        Assert.Contains("请退出游戏后重新登录", output);
        Assert.Contains("Application.Quit", output);
        // Only the first show printed a scene, because the exit button quit the host before the
        // second show.
        Assert.Equal(1, Count(output, "== scene"));
    }

    [Fact]
    public void ServerErrorCodeGivesItsMessageInAQuitTip()
    {
        using ScriptedServer s = new ScriptedServer(_ => (200, "{\"code\":5,\"msg\":\"维护中\"}"));
        string output = Host(s.Port, Device(), new[] { "wait 1", "show" });
        Assert.Contains("info text=\"维护中，请退出游戏后重新登录。\"", output);
        Assert.Contains("exitBtn", LastShow(output));
    }

    [Fact]
    public void KnownPlayerMenuOnATallScreen_HeartbeatFailureGivesAQuitTip()
    {
        using ScriptedServer s = new ScriptedServer(path => path == "/api/login" ? (200, Known) : (500, "down"));
        string output = Host(s.Port, Device(), new[] { "wait 1", "show", "wait 60", "show" }, "1125x2436");
        Assert.Contains("IphoneX_18x39", output);
        string[] shows = Shows(output);
        // 1250 coins are shown as "1.2K". The tall 1125x2436 screen picks the 18x39 background.
        Assert.Contains("coinTextUI text=\"1.2K\"", shows[0]);
        Assert.Contains("ChangeUIBg sprite=menu_bg_18x39", shows[0]);
        // Every endpoint but login answers 500, so the heartbeat at 60 seconds fails and the
        // second show holds the quit tip.
        Assert.Contains("玩家在线心跳接口：网络无效", output);
        Assert.Contains("exitBtn", shows[1]);
    }

    [Fact]
    public void SplashAdEndRoutesLikeTheLogin()
    {
        using ScriptedServer s = new ScriptedServer(_ => (200, Known));
        // The splash-ad callback comes before any other command, and the known login then leads to
        // the menu.
        string output = Host(s.Port, Device(), new[] { "send GameBeginMain OpenScreenAdPlayFinish 1", "wait 1", "show" });
        Assert.Contains("开屏广告_播放完毕接收到的数据:1", output);
        Assert.Contains("== scene GameMenu", output);
    }
}
