/*
 * Drives the host through the menu scenes and checks what its "show" command prints and what the
 * server logs. Most tests share one ServerStandIn, so each uses a fresh Device() to keep its
 * player apart from the others. The rest use a ScriptedServer to fix the player's level, control
 * mode or error replies. A Register run creates the player first, and later runs on the same
 * device log in as that known player.
 */
using Xunit;
using static Play;

// Jobs 5, 6, 7 and 13: control-mode choice, level choice, loading, leaderboards.
public class MenuTests : IClassFixture<ServerStandIn>
{
    readonly ServerStandIn server;
    public MenuTests(ServerStandIn server) { this.server = server; }

    /// <summary>
    /// Builds a successful login reply (code 0) carrying the given game_level and operation_type,
    /// so a test can set its own level and mode without registering.
    /// </summary>
    static string Login(int level, int mode) =>
        "{\"code\":0,\"info\":{\"id\":7,\"nickname\":\"Kim\",\"head_portrait\":2,\"cumulative_gold_coin\":40,\"game_level\":" + level + ",\"operation_type\":" + mode + "}}";

    [Fact]
    public void NewModeIsSavedOnTheServer_TheSameModeGoesBackWithNoRequest()
    {
        string device = Device();
        server.Run(device, Register);
        string output = server.Run(device, "wait 1", "click ClickSettingBtn", "wait 1", "click ClickModeBtn3", "wait 1", "show",
            "click ClickSettingBtn", "wait 1", "click ClickModeBtn3", "wait 1", "show");
        // Mode 3 is chosen twice, but only one updatePlayerOperation request is logged for this
        // device, so choosing the mode already in force sends nothing.
        Assert.Equal(1, Count(server.Log, "updatePlayerOperation associated_device_code=" + device));
        Assert.Equal(2, Count(output, "== scene GameMenu"));
        // A new run logs in again, and the last login line logged for this device carries
        // operation_type 3, so the choice was kept on the server.
        server.Run(device, "wait 1");
        Assert.Contains("\"operation_type\":3", server.Log.Split('\n').Last(l => l.Contains("login associated_device_code=" + device)));
    }

    [Fact]
    public void NewPlayerAskingForAGameChoosesAModeThenLoadsTheGame()
    {
        string device = Device();
        server.Run(device, Register);
        // A registered player with no mode chosen who presses the challenge button is sent to mode
        // selection first, and only then to loading.
        string output = server.Run(device, "wait 1", "click ClickChallengeModeBtn", "wait 1", "show", "click ClickModeBtn3", "wait 1", "show",
            "wait 3", "show", "wait 7", "show");
        string[] shows = Shows(output);
        Assert.StartsWith("GameSelectMode", shows[0]);
        Assert.StartsWith("GameLoading", shows[1]);
        // Takes the number between the loading text and the '%' sign.
        int Percent(string show) => int.Parse(show.Split("加载中... ")[1].Split('%')[0]);
        // The first percentage must be at least 1 and below the percentage shown three seconds
        // later, so loading moves forward.
        Assert.InRange(Percent(shows[1]), 1, Percent(shows[2]) - 1);
        Assert.StartsWith("GameMain", shows[3]);
    }

    [Fact]
    public void LevelItemsAreClearedCurrentAndLockedByThePlayersLevel()
    {
        using ScriptedServer s = new ScriptedServer(_ => (200, Login(3, 3)));
        // With Login(3, 3) the challenge button goes straight to level choice, and the test clicks
        // the locked item 5 and then item 2.
        string output = Host(s.Port, Device(), new[] { "wait 1", "click ClickChallengeModeBtn", "wait 1", "show", "click 5", "wait 1", "show",
            "click 2", "wait 1", "show" });
        string[] shows = Shows(output);
        string levels = shows[0];
        // The level is drawn as digit sprites: for 3, image 1 shows num0 and image 2 shows num3.
        Assert.Contains("maxLevelImgUI1 sprite=num0\n  maxLevelImgUI2 sprite=num3", levels);
        // Item rows are the lines indented by exactly six spaces, trimmed.
        string[] items = levels.Split('\n').Where(l => l.StartsWith("      ") && l[6] != ' ').Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "1 [button]", "2 [button]", "3 [button]", "4 [button]", "5 [button off]" }, items);
        Assert.Equal(3, Count(levels, "completeImgUI sprite=tick"));
        Assert.Equal(1, Count(levels, "lockImgUI sprite=lock"));
        // Clicking the locked item does nothing, and the next show is still the level choice.
        Assert.Contains("no active button 5", output);
        Assert.StartsWith("GameSelectLevel", shows[1]);
        Assert.Contains("闯关模式-当前选择的关卡:2", output);
        Assert.StartsWith("GameLoading", shows[2]);
        using ScriptedServer high = new ScriptedServer(_ => (200, Login(105, 3)));
        string board = LastShow(Host(high.Port, Device(), new[] { "wait 1", "click ClickChallengeModeBtn", "wait 1", "show" }));
        // Level 105 needs three digits, on images 0, 1 and 2.
        Assert.Contains("maxLevelImgUI0 sprite=num1\n  maxLevelImgUI1 sprite=num0\n  maxLevelImgUI2 sprite=num5", board);
    }

    [Fact]
    public void LeaderboardsListEveryPlayerWithTheirOwnRow()
    {
        string ann = Device(), bob = Device();
        server.Run(ann, Register);
        server.Run(bob, Register);
        string output = server.Run(bob, "wait 1", "click ClickLeaderboardBtn", "wait 1", "show", "click ClickCoinPanelBtn", "wait 1", "show",
            "click ClickReturnBtn", "wait 1", "show");
        string[] shows = Shows(output);
        Assert.Contains("levelPanel", shows[0]);
        Assert.Contains("myLevelItem", shows[0]);
        // Two players are registered, so the board must list at least two rows.
        Assert.True(Count(shows[0], "LeaderboardItem(Clone)") >= 2);
        Assert.Contains("rankingImgUI sprite=medal_1st", shows[0]);
        Assert.Contains("scoreTextUI text=\"0关\"", shows[0]);
        Assert.Contains("coinPanel", shows[1]);
        Assert.DoesNotContain("levelPanel", shows[1]);
        Assert.Contains("myCoinItem", shows[1]);
        Assert.StartsWith("GameMenu", shows[2]);
    }

    [Fact]
    public void RanksAboveThreeShowAsText()
    {
        // Four rows with rankings 1 to 4 and levels 8, 7, 6 and 5.
        string rows = string.Join(",", Enumerable.Range(1, 4).Select(i =>
            "{\"player_id\":" + i + ",\"ranking\":" + i + ",\"head_portrait\":0,\"nickname\":\"P" + i + "\",\"game_level\":" + (9 - i) + "}"));
        using ScriptedServer s = new ScriptedServer(path => (200, path == "/api/levelRanking"
            ? "{\"code\":0,\"myRanking\":{\"ranking\":4,\"game_level\":5},\"topRanking\":[" + rows + "]}" : Login(5, 3)));
        string board = LastShow(Host(s.Port, Device(), new[] { "wait 1", "click ClickLeaderboardBtn", "wait 1", "show" }));
        Assert.Contains("rankingImgUI sprite=medal_1st", board);
        Assert.Contains("rankingImgUI sprite=medal_2nd", board);
        Assert.Contains("rankingImgUI sprite=medal_3rd", board);
        // Rank 4 appears twice as text, once in the fourth row and once in the player's own row
        // (myRanking 4); ranks 1 to 3 use medal sprites instead.
        Assert.Equal(2, Count(board, "rankingTextUI text=\"4\""));
        Assert.Contains("scoreTextUI text=\"5关\"", board);
    }

    [Fact]
    public void ServerErrorsInTheMenusGiveQuitTips()
    {
        using ScriptedServer s = new ScriptedServer(path => (200, path == "/api/login" ? Login(0, 0) : "{\"code\":1,\"msg\":\"refused\"}"));
        // The login succeeds with level 0 and mode 0, and every other endpoint answers code 1 with
        // msg "refused", which the tip shows with the quit text appended.
        string output = Host(s.Port, Device(), new[] { "wait 1", "click ClickSettingBtn", "wait 1", "click ClickModeBtn1", "wait 1", "show" });
        Assert.Contains("info text=\"refused，请退出游戏后重新登录。\"", output);
        Assert.Contains("== scene GameSelectMode", output);
        output = Host(s.Port, Device(), new[] { "wait 1", "click ClickLeaderboardBtn", "wait 1", "show" });
        Assert.Contains("info text=\"refused，请退出游戏后重新登录。\"", output);
        // The leaderboard's failed request leaves the loading mask on screen.
        Assert.Contains("loadingMask", LastShow(output));
    }
}
