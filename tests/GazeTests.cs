/*
 * Drives the built player through typed command scripts to check the gaze features: recording and
 * heat maps, the heat-map switch, the fading gaze trace, the gaze view mark and the gaze-or-mouse
 * button. Each test reads what each show printed through Part, where piece i runs from one show's
 * header to the next. It also checks the files the player writes (the CSV, the PNG maps and the
 * settings XML) and requires an empty error stream. Several tests call Play a second time on the
 * same run folder to prove that a choice survives into the next start. One test calls the heat-map
 * calculation directly inside a scratch folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using static PlayerRun;

public class GazeTests
{
    /// <summary>
    /// Prefixed to a script to open the settings and then the third option tab, where the gaze
    /// controls are clicked.
    /// </summary>
    const string GazeTab = "click SettingsTab\nclick OptionTab3\n";

    [Fact]
    public void FirstEscRecordsTheGazeAndShowsTheHeatMapsWhichTheTogglesHide()
    {
        using (var run = new PlayerRun())
        {
            // NewGame takes the player into a game; the mouse rests at (100,100) for 1.2 s of
            // recording before the first Escape. Pieces 0 to 4 of the output are the five shows,
            // in the order they appear here.
            string shown = run.Play(NewGame + "mouse 100 100\nwait 1.2\nshow Heat\nkey Escape\nwait 0.3\nshow HeatMapCanvas\nshow LineMapCanvas\n"
                + "click HeatMapToggle\nshow HeatMapCanvas\nshow LineMapCanvas\n");
            Assert.Contains("Heat image(heat_mark", Part(shown, 0));
            Assert.Contains("HeatMapCanvas image(", Part(shown, 1));
            Assert.Contains("LineMapCanvas image(", Part(shown, 2));
            // The heat-map toggle hides only the heat canvas, and piece 4 shows the line map still
            // drawn.
            Assert.DoesNotContain("HeatMapCanvas image(", Part(shown, 3));
            Assert.Contains("LineMapCanvas image(", Part(shown, 4));

            // Single fails unless exactly one CSV was written; its bare file name is the prefix
            // that every image of this recording shares.
            string csv = Directory.GetFiles(run.PathOf("YOUR_RECORD"), "*.csv").Single();
            string date = Path.GetFileNameWithoutExtension(csv);
            string[] rows = File.ReadAllLines(csv);
            string[] head = rows[0].Split(',');
            // The first two header fields are the screen width and height, and head[2] is the
            // number of sample rows that follow.
            Assert.Equal(new[] { "1280", "720" }, head.Take(2));
            Assert.Equal("30", head[3]);
            Assert.True(int.Parse(head[2]) > 50);
            // For example, a header with 60 in head[2] means 61 lines in the file: the header plus
            // 60 samples.
            Assert.Equal(int.Parse(head[2]) + 1, rows.Length);  // header + a row a sample
            // The first sample ends with the x and y at which the mouse stood.
            Assert.EndsWith(",100,100", rows[1]);
            foreach (string end in new[] { ".png", "_HM.png", "_Line.png", "_Plot.png" })
                Assert.True(File.Exists(run.PathOf("YOUR_RECORD/" + date + end)), end);
            using (var screen = new Bitmap(run.PathOf("YOUR_RECORD/" + date + ".png")))
            using (var over = new Bitmap(run.PathOf("YOUR_RECORD/" + date + "_SS_HM.png")))
            {
                Assert.Equal(screen.Size, over.Size);
                // The image rows run from the top and the gaze y from the bottom, so y 100 in a
                // 720-high image is row 720 - 1 - 100 = 619.
                Assert.NotEqual(screen.GetPixel(100, 619), over.GetPixel(100, 619));  // the heat where the gaze was
                // A pixel far from the gaze point must match the screenshot, so only the heat
                // around the gaze is added.
                Assert.Equal(screen.GetPixel(900, 200), over.GetPixel(900, 200));
            }
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void HeatMapOfPointsInOneCornerIsHotThereAndClearElsewhere()
    {
        // A unique scratch folder, with the current directory saved so that it can be restored in
        // finally.
        string dir = Path.Combine(Path.GetTempPath(), "hm-" + Guid.NewGuid().ToString("N")), cwd = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(dir);
        try
        {
            // Calc writes YOUR_RECORD under the current directory, so the test runs inside the
            // scratch folder.
            Directory.SetCurrentDirectory(dir);
            int[,] points = new int[20, 2];
            // Twenty points at y 20 whose x cycles through 20, 21 and 22, all in the lower-left
            // corner.
            for (int i = 0; i < 20; i++) { points[i, 0] = 20 + i % 3; points[i, 1] = 20; }  // screen y from the bottom
            new HeatMap_Calc.Calc_Class().Calc(points, new[] { 200, 100 }, 20, 30, true, false, false, "corner", "");
            using (var map = new Bitmap(Path.Combine(dir, "YOUR_RECORD", "corner_HM.png")))
            {
                Assert.Equal(new Size(200, 100), map.Size);
                // Point (21, 20) with y counted from the bottom of a 100-high map is row 100 - 1 -
                // 20 = 79; the result must be opaque, red and nearly free of blue.
                Color hot = map.GetPixel(21, 79);
                Assert.True(hot.A > 200 && hot.R > 200 && hot.B < 50, hot.ToString());
                // The other three corners and the centre must be fully transparent, so no heat
                // spreads that far.
                foreach (var p in new[] { new Point(21, 10), new Point(180, 79), new Point(180, 10), new Point(100, 50) })
                    Assert.Equal(0, map.GetPixel(p.X, p.Y).A);
            }
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void HeatMapSwitchMarksItsButtonAndOffHidesHeatInPlay()
    {
        using (var run = new PlayerRun())
        {
            // Pieces 0 to 3 are the two buttons after each click, and piece 4 is the HUD after a
            // game starts with the heat map off.
            string shown = run.Play(Accept + GazeTab + "click HEATON\nshow HEATON\nshow HEATOFF\nclick HEATOFF\nshow HEATON\nshow HEATOFF\n"
                + "click MenuTab\nclick Start\nclick Condition\nwait 0.2\nshow HUD\n");
            // The selected switch wears the tinted colour and the other one plain white.
            const string marked = "image(none, RGBA(1.000, 0.996, 0.361, 1.000))", plain = "image(none, RGBA(1.000, 1.000, 1.000, 1.000))";
            Assert.Contains("HEATON " + marked, Part(shown, 0));
            Assert.Contains("HEATOFF " + plain, Part(shown, 1));
            Assert.Contains("HEATON " + plain, Part(shown, 2));
            Assert.Contains("HEATOFF " + marked, Part(shown, 3));
            Assert.Contains("Guide image(", Part(shown, 4));
            // With the switch off, the HUD still has its Guide image but draws no Heat image.
            Assert.DoesNotContain("Heat image(", Part(shown, 4));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void GazeTraceDrawsInTheOptionColourFadesAfterTheOptionTimeAndGSavesIt()
    {
        using (var run = new PlayerRun())
        {
            // The trace colour, time and width are set before the game starts; entry 4 of the
            // dropdown is expected to draw green.
            string shown = run.Play(Accept + GazeTab + "set GazeColorDropdown 4\nset GazeTimeSlider 1\nset GazeWidthSlider 8\n"
                + "click MenuTab\nclick Start\nclick Condition\nwait 1\nmouse 100 100\nwait 0.1\nshow GazeTraceCanvas\n"
                + "key G\nmouse 100 100\nwait 0.05\nmouse 300 100\nwait 0.05\nshow GazeTraceCanvas\nshow 0#1\nwait 1.5\nshow 0\nclick GazeTrace\nwait 0.1\nshow GazeTraceCanvas\n");
            const string green = " image(none, RGBA(0.000, 1.000, 0.000, 1.000))";
            // Piece 0 is the canvas before G is pressed, so no segment should be drawn yet.
            Assert.DoesNotContain(green, Part(shown, 0));                  // off until G
            Assert.Contains("  0" + green, Part(shown, 1));
            // The segment sits at the midpoint of its two ends: x = (100 + 300) / 2 = 200.
            Assert.Contains("at (200.0, 100.0, 0.0) rotation (0.0, 0.0, 180.0)", Part(shown, 2));  // from (100,100) to (300,100)
            // The "no such object" line has no show header, so it stays inside piece 2, which
            // makes piece 3 the canvas after the click.
            Assert.Contains("no such object: 0", shown);                    // gone after 1 s
            Assert.DoesNotContain(green, Part(shown, 3));                  // toggle off clears the rest
            Assert.Equal("", run.Errors);
            Assert.Contains("<GazeTraceEnable>1</GazeTraceEnable>", run.Read("YOUR_RESOURCES/Settings/GeneralSetting.xml"));

            const string play = "click MenuTab\nclick Start\nclick Condition\nwait 1\nmouse 100 100\nwait 0.05\nshow GazeTraceCanvas\n";
            // The second Play reuses the same folder, so the settings saved by G load at start; G
            // and T are pressed during the game, and the later shows check what the next game
            // sees.
            string next = run.Play(GazeTab + "show gazeTraceEnable_Key\nshow GazeTimeText\n" + play + "key G\nkey T\nwait 1\n" + GazeTab + "show gazeTraceEnable_Key\nmouse 300 100\n" + play);
            Assert.Contains("gazeTraceEnable_Key slider=1", Part(next, 0));
            Assert.Contains("GazeTimeText \"1s\"", Part(next, 1));          // the saved start value's text
            Assert.Contains("  0" + green, Part(next, 2));                 // on from the start
            Assert.Contains("gazeTraceEnable_Key slider=0", Part(next, 3)); // G turned it off ...
            Assert.DoesNotContain(green, Part(next, 4));                   // ... for the next game too
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void GazeViewFollowsTheGazeTogglesWithZAndKeepsItsChoicesOnTheNextRun()
    {
        using (var run = new PlayerRun())
        {
            // Z turns the gaze view on at the Title; the mark is then checked before and after the
            // larger icon is chosen.
            string shown = run.Play(Accept + "mouse 200 150\nkey Z\nwait 0.1\nshow GazeMark\n" + GazeTab + "show GazeViewPanel\nclick GazeIconButton1\nshow GazeViewPanel\nshow GazeMark\n");
            Assert.Contains("at (200.0, 150.0, 0.0)", Part(shown, 0));
            Assert.Contains("GazeMark image(GazeCircleSmall", Part(shown, 0));
            Assert.Contains("GazeViewText \"ON\"", Part(shown, 1));
            Assert.Contains("GazeViewSwitch slider=1", Part(shown, 1));
            Assert.Contains("GazeIconButton1 image(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 2));
            // The chosen icon button is drawn white and the other one dimmed grey.
            Assert.Contains("GazeIconButton0 image(none, RGBA(0.300, 0.300, 0.300, 1.000))", Part(shown, 2));
            Assert.Contains("GazeMark image(GazeCircleLarge", Part(shown, 3));
            Assert.Equal("", run.Errors);

            string next = run.Play("mouse 300 100\nwait 0.1\nshow GazeDisplay\n" + GazeTab + "show GazeViewPanel\nkey Z\nwait 0.1\nshow GazeViewPanel\nshow GazeDisplay\n"
                + "key Z\nclick MenuTab\nclick Start\nclick Condition\nwait 0.2\nshow GazeMark\n");
            // Carriage returns are removed so that the check spanning two lines also matches CRLF
            // output.
            Assert.Contains("GazeDisplay [DontDestroyOnLoad]\n  GazeMark image(GazeCircleLarge", Part(next, 0).Replace("\r", ""));
            Assert.Contains("GazeViewText \"ON\"", Part(next, 1));
            Assert.Contains("GazeIconButton1 image(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(next, 1));
            Assert.Contains("GazeViewText \"OFF\"", Part(next, 2));
            Assert.Contains("GazeViewSwitch slider=0", Part(next, 2));
            // The first Z hides the gaze display by disabling its canvas; the second Z turns it on
            // again before the game starts.
            Assert.Contains("GazeDisplay [canvas disabled]", Part(next, 3));
            // Piece 4 begins with the game scene's header, whose leading bracket was removed by
            // the split.
            Assert.StartsWith("block]", Part(next, 4));
            Assert.Contains("at (300.0, 100.0, 0.0)", Part(next, 4));       // on again and still there in play
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void GazeOrMouseButtonDimsWhenOffAndGazeOnlyButtonsFollowIt()
    {
        using (var run = new PlayerRun())
        {
            // Clicking ControlEyeTracking while gaze control is off fails, and that message lands
            // in piece 0 because it carries no show header.
            string shown = run.Play(Accept + "click SettingsTab\nshow GazeMouse\nclick ControlEyeTracking\nclick GazeMouse\nwait 0.1\nshow GazeMouse\n"
                + "click ControlEyeTracking\nshow RacketImage\nclick GazeMouse\nwait 0.1\nshow GazeMouse\nshow ControlEyeTracking\n");
            Assert.Contains("GazeMouse image(none, RGBA(1.000, 1.000, 1.000, 0.400))", Part(shown, 0));
            Assert.Contains("nothing to click: ControlEyeTracking", Part(shown, 0));
            Assert.Contains("GazeMouse image(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 1));
            Assert.Contains("RacketImage image(Racket_Sweep", Part(shown, 2));
            Assert.Contains("GazeMouse image(none, RGBA(1.000, 1.000, 1.000, 0.400))", Part(shown, 3));
            // Once gaze control is off again, the eye-tracking button stays listed but cannot be
            // clicked.
            Assert.Contains("(not interactable)", Part(shown, 4));
            Assert.Equal("", run.Errors);
        }
    }
}
