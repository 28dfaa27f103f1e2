using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>A stage, played from the Title (which sets the options). The ball leaves 4.1 s in, down at the stage speed plus a random
/// sideways part: a racket held wide returns it, and a 1 × 1 stage's block is hit at a known time.</summary>
public class StagePlayTests
{
    const string OneBlock = "set text 1\nclick OptionTab2\nset WidthSlider 1\nset HeightSlider 1\n";
    const string Wide = "hold RightArrow\nwait 2\nrelease RightArrow\n";

    static string In(string options, string mode = "Condition") => "click SettingsTab\n" + options + "click MenuTab\nclick Start\nclick " + mode + "\n";

    static int Count(string show, string line) => Regex.Matches(show, "(?m)^" + line).Count;

    [Fact]
    public void StageIsBuiltFromTheOptions()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In("set text 1\nset BackgroundDropdown 1\nclick OptionTab2\nset WidthSlider 2\nset HeightSlider 2\nset BlockTypeDropdown 1\n")
            + "wait 0.1\nshow\nkey T\nwait 1\n" + In("set BackgroundDropdown 0\nclick OptionTab2\nset BlockTypeDropdown 0\nset BlockBreakDropdown 2\n")
            + "wait 0.1\nshow\nkey T\nwait 1\nclick Start\nclick Adventure\nwait 0.1\nshow\n"));
        Assert.Equal(6, Count(s[0], @"Present[1-4]\(Clone\)"));
        Has(s[0], "Floor material(Floor, RGBA(0.000, 0.000, 0.000", "\" Blocks : 6 / 6\"");
        Assert.Equal(6, Count(s[1], @"FourCutCube\(Clone\)"));  // for the third break effect
        Has(s[1], "Floor material(Floor, RGBA(1.000, 1.000, 1.000");
        Has(s[2], "Chair(Clone)", "\" Blocks : 15 / 15\"", "\" Stage : Chair\"");
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void CountdownThenTimerAndHudByOptions()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In("") + "wait 0.5\nshow HUD\nkey T\nwait 1\n" + In("set text 1\nset Gide 1\nset Gide 0\nset Rapid 1\nclick OptionTab3\nclick HEATOFF\n")
            + "wait 0.5\nshow HUD\n" + string.Concat(Enumerable.Repeat("wait 1\nshow CountDown\n", 4)) + "wait 1\nshow HUD\nwait 2\nshow HUD/TimeCount2\n"));
        Has(s[0], "CountDown \"R  E  A  D  Y  ?\"", "Guide image(", "Heat image(");  // defaults: texts hidden, no power mode
        Lacks(s[0], "Blocks :", "Rapid image(");
        Has(s[1], "\" Blocks : 9 / 9\"", "\"Score : 0\"", "\" TotalScore : 0\"", "\" Stage : 1\"", "\" Speed : 1 \"", "\" Speed : 1\"",
            "\"Speed + 1\"", "\" RacketHit :0\"", "Rapid image(power_mode");
        Lacks(s[1], "Guide image(", "Heat image(");
        Assert.Equal(new[] { "3", "2", "1", "G   O   !" }, s.Skip(2).Take(4).Select(c => Regex.Match(c, "CountDown \"(.*?)\"").Groups[1].Value));
        Lacks(s[6], "CountDown");
        Has(s[6], "Text \"Time 00:01\"");
        Has(s[7], "Text \"Time 00:03\"");
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void BallLeavesWithBgmTakesSpeedKeysBouncesAndPhigicLogs()
    {
        using var run = new PlayerRun();
        string walls = string.Concat(Enumerable.Repeat("wait 0.25\nshow Rightwall\nshow Leftwall\n", 64));
        string[] s = Shows(run.Play(Accept + In("set text 1\n") + Wide + "wait 2\nshow SetBGM\nshow Ball\nwait 0.3\nshow SetBGM\nshow Ball\n"
            + "key UpArrow\nkey UpArrow\nshow SecretSpeed\nkey DownArrow\nshow SecretSpeed\nshow HUD/Speed\nshow Direction\nshow FutureBall\n" + walls + "show\n"));
        Lacks(s[0], "♪");  // 4 s in: no BGM, the ball waits
        Assert.Equal(new[] { 0f, 0f, -2f }, At(s[1]));
        Has(s[2], "SetBGM ♪Condition_BGM");  // 4.3 s: on its way
        Assert.True(At(s[3])[2] < -2.5f, s[3]);
        Has(s[4], "Text \"[ +2 ]\"");
        Has(s[5], "Text \"[ +1 ]\"");
        Has(s[6], "\" Speed : 1 [+1]\"");
        Assert.Equal(new[] { At(s[8])[0], 1f, At(s[8])[2] }, At(s[7]));  // the arrow stands where the ball will be
        Assert.Contains(s.Skip(9), w => Regex.IsMatch(w, @"(?m)^(Right|Left)wall material\(.*♪wall_hit"));
        Has(s.Last(), "WallHitParticle(Clone)");
        Assert.Matches("RacketHit :[1-9]", s.Last());
        Assert.InRange(Regex.Matches(run.Log, "(?m)^h:").Count, 970, 1000);  // phigic: an estimate a frame (19.7 s)
        Assert.Matches(@"(?m)^-+col:\(", run.Log);
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void RacketFollowsPointerResizesAndPowerHitFires()
    {
        using var run = new PlayerRun();
        // Where the ball lands is random: a fast ball under a deep stage comes back some 40 times in 45 s, a few of them
        // to the middle fifth.
        string[] s = Shows(run.Play(Accept + In("set text 1\nset Rapid 1\nclick OptionTab2\nset WidthSlider 5\nset HeightSlider 8\n")
            + "mouse 700 360\nwait 0.1\nshow Racket\nmouse 1280 360\nwait 0.1\nshow Racket\nmouse 0 360\nwait 0.1\nshow Racket\nmouse 640 360\n"
            + "hold LeftArrow\nwait 0.5\nrelease LeftArrow\nshow Racket\n" + string.Concat(Enumerable.Repeat("key UpArrow\n", 14))
            + "hold RightArrow\nwait 2.5\nrelease RightArrow\nshow Racket\n" + string.Concat(Enumerable.Repeat("wait 0.1\nshow Ball\n", 450))
            + "key R\nwait 0.1\nshow Racket\n"));
        Assert.Equal(new[] { 2.4f, 4.8f, -4.8f }, s.Take(3).Select(r => At(r)[0]));  // 2.5 off the walls at most
        Has(s[3], "scale (6.5, 1.0, 0.5)");
        Has(s[4], "scale (18.5, 1.0, 0.5)");
        Assert.Contains(s.Skip(5).Take(450), b => b.Contains("Ball material(BallFire") && b.Contains("\n  FireEffect"));
        Has(s[455], "scale (10.0, 1.0, 0.5)");  // R resets it (and restarts)
        Assert.Equal("", run.Errors);
    }

    // The ball's heading is random in play, so this test sets two headings itself.
    [Fact]
    public void FireEffectPointsAgainstTheBallsHeading()
    {
        var ballGo = new UnityEngine.GameObject("Ball");
        var body = ballGo.AddComponent<UnityEngine.Rigidbody>();
        body.useGravity = false;
        var fire = new UnityEngine.GameObject("FireEffect");
        fire.transform.SetParent(ballGo.transform, false);
        fire.SetActive(false);  // Awake once Ball is set, as in a loaded scene
        fire.AddComponent<FireEffects>().Ball = ballGo;
        fire.SetActive(true);
        foreach (var heading in new[] { new UnityEngine.Vector3(3, 0, 4), new UnityEngine.Vector3(-4, 0, 1) })
        {
            body.velocity = heading;
            UnityEngine.Host.Frame();
            Assert.Equal((-heading.normalized).ToString(), fire.transform.forward.ToString());
        }
        UnityEngine.Object.Destroy(ballGo);
        UnityEngine.Host.Frame();
    }

    [Fact]
    public void OneSwitchStepsOrSweeps()
    {
        using var run = new PlayerRun();
        const string look = "wait 0.1\nshow Racket\n";
        string[] s = Shows(run.Play(Accept + In("click ControlFieldOfView\n") + look + "show FutureRacket(Clone)\nkey Space\n" + look
            + "show FutureRacket(Clone)\nkey Mouse0\n" + look + "key button1\n" + look + "key LeftArrow\nkey Space\n" + look + "key Space\nkey R\n" + look
            + "wait 1\nkey T\nwait 1\nclick GazeMouse\n" + In("click ControlEyeTracking\n") + "wait 0.5\nshow Racket\nwait 0.5\nshow Racket\nkey Space\nwait 0.5\nshow Racket\n"
            + "key D\nwait 1\nshow Racket\nkey A\nkey A\nkey A\nkey A\nkey A\nwait 1\nshow Racket\nhold RightArrow\nwait 0.5\nrelease RightArrow\nshow Racket\nkey R\n" + look));
        // Step: two slots, the preview on the other; Space, a click or button1 steps with a note; LeftArrow: three slots, R: two from the left.
        Assert.Equal(new[] { -4.6f, 4.6f, 4.6f, -4.6f, -4.6f, 4.6f, 0f, -4.6f }, s.Take(8).Select(r => At(r)[0]));
        Has(s[2], "PianoSE ♪piano_D");
        Has(s[4], "PianoSE ♪piano_C");
        Has(s[6], "scale (6.2, 1.0, 0.5)");
        Has(s[7], "scale (9.3, 1.0, 0.5)");
        // Sweep: glides right, Space turns it, D (slower) and A (faster) restart it from the left wall.
        float[] x = s.Skip(8).Select(r => At(r)[0]).ToArray();
        Assert.True(x[0] < x[1] && x[2] < x[1] && x[4] > x[3] + 0.3f, string.Join(" ", x));
        Has(s[12], "scale (10.0, 1.0, 0.5)");
        Assert.Matches(@"scale \(12\.\d, 1\.0, 0\.5\)", s[13]);
        Has(s[14], "scale (8.5, 1.0, 0.5)");  // R resets
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void BlocksBreakByTheBreakOption()
    {
        using var run = new PlayerRun();
        const string hit = "key UpArrow\nkey UpArrow\nkey UpArrow\n" + Wide + "wait 5.7\nshow\n";  // hit at about 7.5 s
        // The first clear adds Stage 2 to the Title's list and selects it: pick Stage 1 again.
        string[] s = Shows(run.Play(Accept + In(OneBlock) + hit + "key T\nwait 1\nset ConditionStage/Dropdown 1\n" + In("click OptionTab2\nset BlockBreakDropdown 1\n") + hit
            + "key T\nwait 1\n" + In("click OptionTab2\nset BlockBreakDropdown 2\n") + hit + "wait 0.5\nshow FourCutCube(Clone)/Piece0\n"
            + "key T\nwait 1\n" + In("click OptionTab2\nset BlockBreakDropdown 0\nset BlockTypeDropdown 1\n") + hit));
        foreach (string stage in s.Where(x => !x.Contains("\nat (")))
            Has(stage, "\" Blocks : 0 / 1\"", "\"Score : 1\"", "\" TotalScore : 1\"");
        Has(s[0], "Explosion ♪se_explosion");
        Assert.Equal(3, Count(s[0], @"BlockExplosion\(Clone\)"));
        Has(s[1], "Split ♪se_split");
        Assert.Equal(2, Count(s[1], @"CollapseBlock\(Clone\)"));  // split into two pieces
        Assert.Equal(0, Count(s[0] + s[1], @"Cube\(Clone\)"));
        Has(s[2], "FourCutCube(Clone) ♪fourcut_break");
        Assert.Equal(4, Count(s[2], @"  Piece\d material\(CutBlock_"));
        Assert.True(At(s[3])[1] < -1, s[3]);
        Has(s[4], "Kirakira(Clone)");
        Assert.Equal(0, Count(s[4], @"Present\d\(Clone\)"));
        Assert.Equal(3, Regex.Matches(run.Log, @"at VibemanState\.Write_Messeage").Count);  // vibration (no device)
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void ThreeLostBallsEndTheGameAndRightArrowSaves()
    {
        using var run = new PlayerRun();
        // The racket shrunk to nothing at the left wall: a ball falls out 6.2 s after the stage or its life starts.
        string[] s = Shows(run.Play(Accept + In("") + "hold LeftArrow\nwait 2\nrelease LeftArrow\nmouse 0 360\nwait 4.45\nshow Ball\nshow HUD/BallHP\nshow HUD/Drop\n"
            + "wait 4.5\nshow HUD/BallHP\nshow HUD/HpPanel/HpPanels\nwait 1.5\nshow Ball\n"
            + "wait 15\nshow HUD/BallHP\nshow HUD/HpPanel/HpPanels\nshow Buttons\nshow HeatMapCanvas\nkey RightArrow\nwait 0.5\nshow\n"));
        Lacks(s[0], "Ball material");
        Has(s[1], "BallHP ♪bomb", "DropPiano ♪drop_piano");
        Assert.Equal(3, Count(s[1], "  Life"));
        Has(s[2], "Drop \"D R O P\"");
        Assert.Equal(new[] { "Life2", "Life3" }, Regex.Matches(s[3], @"Life\d").Cast<Match>().Select(m => m.Value));  // 4.5 s after
        Has(s[4], "at (0.0, -94.0, 0.0)");
        Has(s[5], "Ball material");  // back after 6 s
        Assert.Equal(0, Count(s[6], "  Life"));
        Has(s[7], "at (0.0, -300.0, 0.0)");
        Has(s[8], "  Clear image(");
        Has(s[9], "HeatMapCanvas image(");
        Assert.StartsWith("[clear]", s[10]);
        string[] saved = File.ReadAllLines(run.PathOf("YOUR_RECORD/saveData.csv"));
        Assert.Equal("0", saved[0].Trim('\uFEFF'));
        Assert.Matches(@"^ \d\d/\d\d \d\d:\d\d$", saved[1]);
        Has(run.Log, "DataUp");
        Assert.True(File.Exists(run.PathOf("BallPlotData.csv")));  // the ball's path, as T and R write it
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void ClearedStageLeadsToAFasterNextOne()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In(OneBlock) + "hold RightArrow\nwait 5\nshow Ball\nrelease RightArrow\nwait 5.8\nshow NextGameCanvas\n"
            + "wait 1.5\nshow NextGameCanvas\nshow Buttons\nclick Next\nwait 5\nshow Ball\nshow HUD\nkey T\nwait 1\nshow ConditionStage\n"));
        Lacks(s[1], "NextGameCanvas");  // the block breaks at about 10 s ...
        Has(s[2], "Text \"N E X T   G A M E\"");  // ... and 2 s later Next is offered
        Has(s[3], "  Next image(");
        Assert.Equal("2", run.Read("SaveData/max_stage.txt").Trim('\uFEFF'));
        Assert.InRange((At(s[4])[2] + 2) / (At(s[0])[2] + 2), 1.12f, 1.28f);  // the drop 0.9 s after the launch
        Has(s[5], "\" Stage : 2\"", "\" Speed : 2\"", "\" Blocks : 1 / 1\"", "\"Score : 1\"");
        Has(s[6], "dropdown=0 \"Stage 2\"", "StageRange \"1 ～ 2\"");
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void PPausesSOpensSoundAndExitQuits()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In("") + "wait 5\nkey P\nshow PauseCanvas\nshow Ball\nwait 1\nshow Ball\nkey P\nwait 0.1\nshow PauseCanvas\nshow Ball\n"
            + "key S\nshow AudioSettingPanel\nshow Second Camera\nshow SetBGM\nkey S\nwait 0.1\nshow Buttons\nshow Second Camera\nshow SetBGM\nkey P\nclick Exit\nwait 1\nshow\n"));
        Lacks(s[0], "[canvas disabled]");
        Assert.Equal(s[1], s[2]);
        Has(s[3], "PauseCanvas [canvas disabled]");
        Assert.NotEqual(At(s[2]), At(s[4]));
        Has(s[5], "AudioSettingPanel image(");
        Has(s[6], "\nSecond Camera");
        Lacks(s[7], "♪");
        Lacks(s[8], "AudioSettingPanel");
        Lacks(s[9], "\nSecond Camera");
        Has(s[10], "SetBGM ♪Condition_BGM");
        Assert.Equal(11, s.Length);  // Exit quit while paused
        Has(run.Log, "Application.Quit");
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void EscRAndTLeaveTheStage()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In("") + "wait 5\nkey Escape\nshow Ball\nwait 1\nshow Ball\nkey Escape\nwait 1\nshow MenuTab\n"
            + "click Start\nclick Condition\nwait 3\nkey R\nwait 0.3\nshow HUD/CountDown\nwait 0.4\nshow HUD/CountDown\nkey T\nwait 0.3\nshow Ball\nwait 0.4\nshow MenuTab\n"
            + "click Start\nclick Condition\nwait 3\nkey P\nkey R\nwait 0.7\nshow HUD/CountDown\nkey S\nkey T\nwait 0.7\nshow MenuTab\n"));
        Assert.Equal(s[0], s[1]);  // the first Esc pauses ...
        Assert.Single(Directory.GetFiles(run.PathOf("YOUR_RECORD"), "*.csv"));  // ... having recorded the gaze
        Assert.StartsWith("[Title]", s[2]);  // the second goes to the Title
        Has(s[3], "CountDown \"1\"");  // R restarts 0.5 s later
        Has(s[4], "CountDown \"R  E  A  D  Y  ?\"");
        Assert.StartsWith("[block]", s[5]);
        Assert.StartsWith("[Title]", s[6]);
        Has(s[7], "CountDown \"R  E  A  D  Y  ?\"");  // R and T leave a pause (P, S) too
        Assert.StartsWith("[Title]", s[8]);
        Assert.Equal("", run.Errors);
    }

    [Fact]
    public void RAndTWriteAndPlotTheBallsPath()
    {
        using var run = new PlayerRun();
        string[] s = Shows(run.Play(Accept + In("") + "wait 6\nkey R\nshow Plot\nwait 0.3\nshow Plot\n"));
        string[] rows = File.ReadAllLines(run.PathOf("BallPlotData.csv"));
        Lacks(s[0], "Plot material");
        Has(s[1], "Plot material(BallPlot");
        Assert.Equal("0,-20,", rows[0].Trim('\uFEFF'));  // the launch point (0, -2) × 10, a row a step
        Assert.InRange(rows.Length, 80, 110);  // from the launch (4.1 s) to R (6 s)

        s = Shows(run.Play("wait 1\n" + In("") + "wait 6\nkey T\nwait 0.3\nshow Plot\n"));
        string[] more = File.ReadAllLines(run.PathOf("BallPlotData.csv"));
        Has(s[0], "Plot material(BallPlot");
        Assert.InRange(more.Length - rows.Length, 80, 110);  // appended
        Assert.Equal("0,-20,", more[rows.Length]);
        Assert.Equal("", run.Errors);
    }
}
