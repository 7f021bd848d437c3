/*
 * Plays whole levels in a host that stays running, typing commands into a Session and polling with
 * Until one second at a time. Game registers a player, sets the control mode and starts a game
 * before each test goes on. The host's phone and platform calls are checked through the lines it
 * prints. "send" calls a named object's method directly, the way the native recording, ad and
 * splash callbacks would.
 */
using Xunit;
using static Play;
using static Screen;

// Jobs 15, 16 and 18, and the face halves of jobs 10 and 12: recording, ads, face control, overlays.
public class PhoneTests : IClassFixture<ServerStandIn>
{
    readonly ServerStandIn server;
    public PhoneTests(ServerStandIn server) { this.server = server; }

    [Fact]
    public void RecordButtonAsksForPermissionsRecordsAndStopsOnASecondClick()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        // The first click prints the pause line followed by the wake line twice before recording
        // starts.
        string on = s.Do("click ClickScreenShotBtn", "wait 0.5", "show");
        Assert.Equal(2, Count(on, "程序暂停\n程序唤醒"));
        Assert.Contains("[activity] startRecording: recording on", on);
        Assert.Contains("gameNameUI sprite=game_name", on);
        Assert.Contains("ClickScreenShotBtn sprite=record_on", on);
        string off = s.Do("click ClickScreenShotBtn", "wait 0.5", "show");
        Assert.Contains("[activity] stopRecording: recording off", off);
        Assert.DoesNotContain("gameNameUI", off);
        Assert.Contains("ClickScreenShotBtn sprite=record_idle", off);
        string again = s.Do("click ClickScreenShotBtn", "wait 0.5");
        // A third click prints no pause line, so that step happens only the first time.
        Assert.DoesNotContain("程序暂停", again);
        Assert.Contains("startRecording", again);
    }

    [Fact]
    public void RecordingStopsAfterSixtySecondsOrAtTheLevelsEnd()
    {
        using (Session s = server.Game(3, then: new[] { "wait 16" }))
        {
            // Nothing stops during the first 59 seconds of recording. After 1.5 more seconds (60.5
            // in all) it has stopped.
            Assert.DoesNotContain("stopRecording", s.Do("click ClickScreenShotBtn", "click ClickExitBtn", "wait 59"));
            Assert.Contains("stopRecording", s.Do("wait 1.5"));
        }
        using (Session s = server.Game(3, then: new[] { "wait 16" }))
        {
            s.Do("click ClickScreenShotBtn");
            Until(s, "== scene GameMenu", 150);
            string output = s.Output;
            // In a level played to its end, stopRecording must appear, and it must come no later
            // than the level-clear reply. If it is missing, IndexOf gives -1 and the range fails.
            Assert.InRange(output.IndexOf("stopRecording"), 0, output.IndexOf("玩家游戏通关接口receive"));
        }
    }

    [Fact]
    public void IosRecordingCallbacksShowTheStateOrATip()
    {
        using Session s = server.Game(3, then: new[] { "wait 16" });
        string on = s.Do("send ScreenRecordingMain StartRecordingCallBack 1", "wait 0.5", "show");
        Assert.Contains("ClickScreenShotBtn sprite=record_on", on);
        Assert.Contains("gameNameUI", on);
        Assert.Contains("info text=\"2\"", s.Do("send ScreenRecordingMain StartRecordingCallBack 2", "wait 0.5", "show"));
        Assert.Contains("info text=\"saved\"", s.Do("send ScreenRecordingMain StopRecordingCallBack saved", "wait 0.5", "show"));
    }

    [Fact]
    public void DoubleCoinAdCollectsOnSuccessAndGivesATipOnFailure()
    {
        using Session s = server.Game(3, "ClickChallengeModeBtn", "click 1", "wait 16");
        // Waits up to 120 seconds for the coin panel at the end of level 1.
        Until(s, "getCoinPanel", 120);
        // Argument 0 reports a failed ad: a tip appears, the panel stays and the result banner is
        // shown. Argument 1 doubles the coins (diploid_coin=2) and moves on to level 2.
        string failed = s.Do("send UIManager GetDoubleCoinAdPlayFinish 0", "wait 0.5", "show");
        Assert.Contains("info text=\"视频未准备好\"", failed);
        Assert.Contains("result banner shown", failed);
        Assert.Contains("getCoinPanel", failed);
        string done = s.Do("send UIManager GetDoubleCoinAdPlayFinish 1", "wait 3", "show");
        Assert.Contains("play banner shown", done);
        Assert.Contains("diploid_coin=2", server.Log);
        Assert.Contains("levelTextUI text=\"第2关\"", done);
    }

    [Fact]
    public void RelifeAdRelifesOnSuccess_FailureLetsTheCountGoOn()
    {
        using Session s = server.Game(3, "ClickChallengeModeBtn", "click 1", "wait 16");
        // Dragging the plane into the viruses ends its life, so the relife panel appears.
        FlyIntoTheViruses(s, s.Do("show"));
        Until(s, "relifePanel", 30);
        // The touch is released before the failed ad, and the panel stays for the countdown.
        string failed = s.Do("release", "send UIManager ShowRelifeAdPlayFinish 0", "wait 1", "show");
        Assert.Contains("info text=\"视频未准备好\"", failed);
        Assert.Contains("relifePanel", failed);
        string back = s.Do("send UIManager ShowRelifeAdPlayFinish 1", "wait 0.5", "show");
        Assert.Contains("play banner shown", back);
        Assert.Contains("Airplane(Clone)", back);
        Assert.DoesNotContain("relifePanel", back);
    }

    [Fact]
    public void FaceModeFollowsTheFaceAndFiresTheSuperBubbleWithAnOpenMouth()
    {
        using Session s = server.Game(1, then: new[] { "wait 10", "wait 2" });
        Assert.Contains("  guide\n", s.Do("show"));
        Assert.Contains("faceDetector", s.Do("show"));
        // A face at 240 320 with the mouth shut puts the plane at (0, -250) and draws the mouth
        // and line overlays.
        string seen = s.Do("wait 9", "face 240 320 shut", "wait 1", "show");
        Assert.Contains("Airplane(Clone) pos=(0, -250)", seen);
        Assert.Contains("mouthCircleUI", seen);
        Assert.Contains("lineUI", seen);
        Assert.Contains("label: [0] Eye horizontal angle: 0", seen);
        Assert.Contains("ms (30 fps)", seen);
        string gone = s.Do("face none", "wait 0.5", "show");
        Assert.DoesNotContain("mouthCircleUI", gone);
        string full = Until(s, "energyFullEffect", 120);
        Assert.Contains("mouthTipUI", full);
        Assert.DoesNotContain("DaZhao", s.Do("face 240 320 open", "wait 0.7", "face none", "wait 0.1", "face 240 320 open", "wait 0.7", "show"));
        Assert.Contains("[phone] vibrate", s.Do("wait 0.6", "show", "wait 1.5"));
        Until(s, "== scene GameMenu", 150);
        // Once the level ends and the menu returns, the face detector is gone and no exception was
        // printed.
        Assert.DoesNotContain("faceDetector", LastShow(s.Output));
        Assert.DoesNotContain("[exception]", s.Output);
    }
}
