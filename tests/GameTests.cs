/*
 * Runs the game through a Session of text commands (wait, show, click, touch, tilt, release) and
 * checks the dump printed by show, the session's console output and the server's log. Through
 * xUnit's class fixture, every test in GameTests shares one ServerStandIn instance, while each
 * test opens its own session and disposes it by using. LastLevelTests builds its own
 * ScriptedServer instead, whose replies are fixed by request path. The expected texts and
 * coordinates must match the game's scene dump exactly.
 */
using Xunit;
using static Play;
using static Screen;

// Jobs 8 to 12 and 17: both games, plane control, props and buffs, the gauge and the super bubble, audio.
public class GameTests : IClassFixture<ServerStandIn>
{
    readonly ServerStandIn server;
    public GameTests(ServerStandIn server) { this.server = server; }

    [Fact]
    public void EntertainmentGamePlaysToItsEndAndUploads()
    {
        using Session s = server.Game(3, then: new[] { "wait 10" });
        string start = s.Do("wait 6", "show", "click ClickSuperBubbleBtn", "wait 2");
        // Clicking the super bubble button while the gauge is empty must not fire it, so no
        // vibration is logged yet.
        Assert.DoesNotContain("[phone] vibrate", s.Output);
        Assert.Contains("Airplane(Clone) pos=(0, -855)", start);
        Assert.Equal(3, Count(start, "sprite=hp_full"));
        Assert.Contains("ClickScreenShotBtn sprite=record_idle [button]\n    screenShotTip", start);
        Assert.Contains("virusCountText text=\"剩余怪物数量: ", start);
        Assert.Contains("loops: Bg\n", start);
        string end = Until(s, "== scene GameMenu", 150);
        Assert.Contains("loops: MenuBgm", end);
        Assert.Contains("大量病毒来袭", s.Output);
        Assert.Contains("关卡0生成超级病毒", s.Output);
        Assert.Contains("uploadGameClearance", server.Log);
        // Entertainment mode uploads game_schema=0 with no coins, where the challenge test below
        // expects game_schema=1.
        Assert.Contains("game_level=1 gold_coin_win=0 game_schema=0 diploid_coin=0", server.Log);
        Assert.DoesNotContain("[exception]", s.Output);
    }

    [Fact]
    public void GaugeFillsWithKillsAndFiresTheSuperBubbleOnlyWhenFull()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        string full = Until(s, "energyFullEffect", 90);
        // A full gauge alone opens neither the super bubble mask nor the DaZhao effect; only the
        // click below does.
        Assert.DoesNotContain("superBubbleMaskUI", full);
        Assert.DoesNotContain("DaZhao", s.Do("wait 1", "show"));
        // Reads the number between the remaining-monsters label and its '%' sign from the dump.
        int left = int.Parse(full.Split("剩余怪物数量: ")[1].Split('%')[0]);
        // With integer arithmetic, 100 * 20 / 40 = 50, so the gauge may only be full once at most
        // 50% of the monsters remain.
        Assert.True(left <= 100 - 100 * 20 / 40, "the gauge filled before 20 kills");
        string fired = s.Do("click ClickSuperBubbleBtn", "wait 0.5", "show", "wait 1.5");
        Assert.Contains("DaZhao", fired);
        // Firing the super bubble empties the gauge back to a fill of 0.00.
        Assert.Contains("energyFill sprite=energy_bar fill=0.00", fired);
        Assert.Contains("[phone] vibrate", fired);
        Assert.DoesNotContain("[exception]", s.Output);
    }

    [Fact]
    public void ExitButtonOpensTheMenuDuringAGame()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        string menu = s.Do("click ClickExitBtn", "wait 1", "show");
        Assert.Contains("== scene GameMenu", menu);
        Assert.Contains("loops: MenuBgm", menu);
    }

    [Fact]
    public void TiltMovesThePlanePastTheThreshold()
    {
        using Session s = server.Game(2, then: new[] { "wait 16" });
        // A sideways tilt of 0.05 stays under the threshold, so the plane keeps its start
        // position.
        var p0 = Pos(s.Do("tilt 0.05 -0.7", "wait 1", "show"), "Airplane").Value;
        Assert.Equal((0f, -855f), p0);
        var p1 = Pos(s.Do("tilt -0.5 -0.7", "wait 0.5", "show"), "Airplane").Value;
        Assert.True(p1.x < -200 && p1.y == -855, p1.ToString());
        // With no tilt the plane keeps its x and rises, its y going above -700 within half a
        // second.
        var p2 = Pos(s.Do("tilt 0 0", "wait 0.5", "show"), "Airplane").Value;
        Assert.True(p2.x == p1.x && p2.y > -700, p2.ToString());
        // Three seconds of full tilt push the plane to its left limit of -466, the same size as
        // the right limit in the touch test.
        var p3 = Pos(s.Do("tilt -1 -0.7", "wait 3", "show"), "Airplane").Value;
        Assert.Equal(-466f, p3.x);
    }

    [Fact]
    public void TouchDragsThePlaneKeepingItsOffsetWithinTheLimits()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        // The finger moves by (-300, +200) pixels, so the plane moves from (0, -855) to (-300,
        // -655): one pixel of drag gives one unit of plane movement here.
        var p = Pos(s.Do("touch 640 305", "wait 0.1", "touch 340 505", "wait 0.1", "show"), "Airplane").Value;
        Assert.Equal((-300f, -655f), p);
        // After a release the next touch is a new press; the drag of (+840, +1615) would take the
        // plane to (540, 960), which the limits cut to (466, 855).
        p = Pos(s.Do("release", "touch 240 305", "wait 0.1", "touch 1080 1920", "wait 0.1", "show", "release"), "Airplane").Value;
        Assert.Equal((466f, 855f), p);
    }

    [Fact]
    public void ChallengeWinCollectsDoubleCoinsAndStartsTheNextLevel()
    {
        using Session s = server.Game(3, "ClickChallengeModeBtn", "click 1", "wait 10");
        Assert.Contains("levelTextUI text=\"第1关\"", s.Do("wait 6", "show"));
        string win = Until(s, "getCoinPanel", 120);
        // The coin count is read from coinText and must appear unchanged in getCoinText.
        string coins = win.Split("coinText text=\"")[1].Split('"')[0];
        Assert.Contains("getCoinText text=\"" + coins + "\"", win);
        Assert.Contains("currLevel2 sprite=level_num1", win);
        Assert.Contains("nextLevel2 sprite=level_num2", win);
        Assert.DoesNotContain("preLevelPanel", win);
        string next = s.Do("click ClickGetDoubleCoinBtn", "wait 3", "show");
        // Taking the double coins uploads diploid_coin=2, and the JSON printed afterwards shows
        // twice that count as cumulative_gold_coin.
        Assert.Contains($"gold_coin_win={coins} game_schema=1 diploid_coin=2", server.Log);
        Assert.Contains($"\"cumulative_gold_coin\":{2 * int.Parse(coins)},\"game_level\":1", next);
        Assert.Contains("当前关卡:2", next);
        Assert.Contains("levelTextUI text=\"第2关\"", next);
        Assert.DoesNotContain("getCoinPanel", next);
    }

    [Fact]
    public void ChallengeDefeatRelifesOnce_ThenTheCountReturnsToTheLevelChoice()
    {
        using Session s = server.Game(3, "ClickChallengeModeBtn", "click 1", "wait 10");
        FlyIntoTheViruses(s, s.Do("wait 6", "show"));
        string lost = Until(s, "relifePanel", 30);
        Assert.Contains("defeatEffect", s.Output);
        Assert.DoesNotContain("Airplane(Clone)", lost);
        // Relife brings the plane back at its start position, playing BeHit while it cannot be
        // hit.
        string back = s.Do("release", "click ClickRelifeBtn", "wait 0.5", "show");
        Assert.Contains("Airplane(Clone) pos=(0, -855)", back);
        Assert.Contains("anim=BeHit", back);
        Assert.DoesNotContain("relifePanel", back);
        string later = s.Do("wait 3", "show");
        // Only the text between the plane's entry and the first Virus entry is checked, so that
        // BeHit on a virus does not count.
        Assert.DoesNotContain("anim=BeHit", later.Split("Airplane(Clone)")[1].Split("Virus")[0]);
        FlyIntoTheViruses(s, later);
        Until(s, "relifePanel", 30);
        // The second defeat offers no relife the test accepts, so after waiting the game returns
        // to the level choice.
        Assert.Contains("== scene GameSelectLevel", s.Do("release", "wait 7", "show"));
        Assert.DoesNotContain("[exception]", s.Output);
    }

    [Fact]
    public void EntertainmentHitCostsALifeAndGivesThreeSecondsOfInvincibility()
    {
        using Session s = server.Game(3, then: new[] { "wait 10" });
        FlyIntoTheViruses(s, s.Do("wait 6", "show"));
        string hit = Until(s, "hp_empty", 30);
        // A single hit empties exactly one heart.
        Assert.Equal(1, Count(hit, "hp_empty"));
        Assert.Contains("anim=BeHit", hit);
        // Still one empty heart 1.5 s later, as the plane cannot be hit again during those three
        // seconds.
        Assert.Equal(1, Count(s.Do("wait 1.5", "show"), "hp_empty"));
    }

    [Fact]
    public void PropsFallNoSlowerThanTheirRowsLeastSpeed()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        Dictionary<string, float> before = new Dictionary<string, float>();
        int falls = 0;
        // Samples the dump sixty times, every half second; a prop lower than before must have
        // fallen at least 49, that is the row's 100 a second over 0.5 s less a small margin.
        for (int i = 0; i < 60; i++)
        {
            // Props whose name shows more than once in a dump are dropped, as their positions
            // cannot be told apart between samples.
            Dictionary<string, float> now = s.Do("wait 0.5", "show").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Prop_"))
                .GroupBy(l => l.Split('(')[0]).Where(g => g.Count() == 1).ToDictionary(g => g.Key, g => Pos(g.Single(), "Prop_").Value.y);
            foreach (var (prop, y) in now)
            {
                // A prop first seen, or now higher than before, is skipped, since it did not fall
                // between the two samples.
                if (!before.TryGetValue(prop, out float y0) || y0 < y) continue;
                Assert.True(y0 - y >= 49, prop + " fell " + (y0 - y) + " in 0.5 s, below the row's 100 a second");
                falls++;
            }
            before = now;
        }
        Assert.True(falls > 0);
    }

    /// <summary>
    /// Maps each prop's name to the buff name the game shows once it is picked.
    /// </summary>
    static readonly Dictionary<string, string> BuffNames = new Dictionary<string, string>
    {
        ["MiddleAirplaneBuff"] = "中级飞机", ["HighAirplaneBuff"] = "高级飞机", ["TwinAirplaneBuff"] = "双子飞机",
        ["VirusSlowBuff"] = "怪物减速", ["VirusBiggerBuff"] = "怪物变大", ["VirusWeakBuff"] = "怪物弱化",
    };

    [Fact]
    public void PickedPropsGiveTimedBuffsThatReplaceOrUndoThemselves()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        var picked = new List<string>();
        for (int i = 0; i < 80 && picked.Count < 6; i++)
        {
            string show = s.Do("wait 0.5", "show");
            // Only props below a y of 600 are chosen, and a round is skipped when there is no such
            // prop or no plane.
            string prop = show.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Prop_") && Pos(l, "Prop_").Value.y < 600);
            if (prop == null || Pos(show, "Airplane") == null) continue;
            string buff = prop.Substring(5).Split('(')[0];
            // Touching at the plane's pixel and then at the prop's pixel drags the plane onto the
            // prop, using the one-to-one drag shown in the touch test.
            string after = s.Do("touch " + Pixel(Pos(show, "Airplane").Value), "wait 0.1", "touch " + Pixel(Pos(prop, "Prop_").Value), "wait 0.1", "release", "show");
            Assert.Contains("获得道具: Prop_" + buff, after);
            Assert.Contains("name text=\"" + BuffNames[buff] + "\"", after);
            if (buff == "TwinAirplaneBuff") Assert.Contains("Airplane(Clone)(Clone)", after);
            if (buff == "HighAirplaneBuff") Assert.Contains("BigAirplane sprite", after);
            if (buff == "MiddleAirplaneBuff") Assert.Contains("MidAirplane sprite", after);
            Assert.False(after.Contains("name text=\"中级飞机\"") && after.Contains("name text=\"高级飞机\""), "the middle and high planes replace each other");
            picked.Add(buff);
        }
        Assert.Equal(6, picked.Count);
        // Nine seconds later every buff has run out: no prop tip, the small plane is back and the
        // twin is gone.
        string done = s.Do("wait 9", "show");
        Assert.DoesNotContain("PropTip", done);
        Assert.Contains("SmallAirplane sprite", done);
        Assert.DoesNotContain("Airplane(Clone)(Clone)", done);
    }
}

// The last level, and the audio of a boss level, against a server that knows a level-4 player.
public class LastLevelTests
{
    [Fact]
    public void LastLevelOffersNoNextLevelAndReturnsToTheLevelChoice()
    {
        using ScriptedServer server = new ScriptedServer(path => (200, path switch
        {
            "/api/login" => "{\"code\":0,\"info\":{\"id\":7,\"nickname\":\"Kim\",\"head_portrait\":2,\"cumulative_gold_coin\":40,\"game_level\":4,\"operation_type\":3}}",
            "/api/gameStart" => "{\"code\":0,\"randomCode\":\"42\"}",
            _ => "{\"code\":0,\"info\":{\"cumulative_gold_coin\":90,\"game_level\":5}}",
        }));
        using Session s = new Session(server.Port, Device());
        string start = s.Do("wait 1", "click ClickChallengeModeBtn", "wait 1", "click 5", "wait 16", "show");
        Assert.Contains("levelTextUI text=\"第5关\"", start);
        Assert.Contains("loops: Bg\n", start);
        // The boss part of the level switches the looping music to BossAppear.
        Assert.Contains("loops: BossAppear\n", Screen.Until(s, "loops: BossAppear\n", 120));
        string win = Screen.Until(s, "getCoinPanel", 120);
        Assert.Contains("currLevel2 sprite=level_num5", win);
        // The last level shows no next-level panel and no arrow to it.
        Assert.DoesNotContain("nextLevelPanel", win);
        Assert.DoesNotContain("rightIcon", win);
        string end = s.Do("click ClickGetCoinBtn", "wait 2", "show");
        Assert.Contains("== scene GameSelectLevel", end);
        // Collecting the coins on the last level must never announce a level 6.
        Assert.DoesNotContain("当前关卡:6", s.Output);
        Assert.DoesNotContain("[exception]", s.Output);
    }
}
