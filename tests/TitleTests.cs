/*
 * Drives the Title scene two ways and checks what it shows: boot state, the title animation, stage
 * choice from the saved max stage, dwell on menu buttons, the settings tabs and dialogs, and
 * whether settings, BGM and language choices persist. Script tests send one newline-separated
 * command string to run.Play and check the output of each show command, taken in order. A second
 * Play on the same run is the next run, which reads what the first one saved. Component tests
 * build GameObjects by hand, set private fields by reflection, step the host a frame and then
 * destroy what they built. Every test that calls Play ends by requiring run.Errors to be empty.
 */
using System.IO;
using Xunit;
using static PlayerRun;

public class TitleTests
{
    /// <summary>
    /// Expected image text of the selected control option; ControlEye carries it after Defaults are
    /// confirmed, and ControlFieldOfView carries it after a reload.
    /// </summary>
    const string Tinted = "image(none, RGBA(1.000, 0.996, 0.361, 1.000))";
    /// <summary>
    /// Flags for reaching private instance fields, which the component tests set by reflection
    /// before the component runs.
    /// </summary>
    const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

    [Fact]
    public void BootLoadsTheTitleFullScreenWithTheCursorShown()
    {
        using (var run = new PlayerRun())
        {
            // Half a second is enough for boot to reach the Title; the first output line is the
            // scene header, with the cursor and screen state.
            string shown = run.Play("wait 0.5\nshow\n");
            Assert.StartsWith("[Title] time", shown);
            Assert.Contains(" cursor fullscreen ", shown.Split('\n')[0]);
            // The System object has to live on into the Title, so it is expected under
            // DontDestroyOnLoad.
            Assert.Contains("System [DontDestroyOnLoad]", shown);
            Assert.Equal("", run.Errors);
        }
    }

    // Nothing in the game calls Translation_Dropdown yet: the test calls it as a language switch would, on Localize's table.
    [Fact]
    public void TranslationDropdownRebuildsItsOptionsInALanguageKeepingTheChoice()
    {
        // The static Localize table is filled directly: each key maps language names to texts, and
        // Set_Dropdown reads every entry of Keys under the language it is given.
        Localize.Key_English = "English";
        Localize.Key_Japanese = "Japanese";
        Localize._localizeData["Ball_Red"] = new System.Collections.Generic.Dictionary<string, string> { ["English"] = "Red", ["Japanese"] = "赤" };
        Localize._localizeData["Ball_Blue"] = new System.Collections.Generic.Dictionary<string, string> { ["English"] = "Blue", ["Japanese"] = "青" };
        var go = new UnityEngine.GameObject("Dropdown");
        var dropdown = go.AddComponent<TMPro.TMP_Dropdown>();
        var translation = go.AddComponent<Translation_Dropdown>();
        // Keys is private, so reflection sets it; its order fixes the option order, giving Red at
        // index 0 and Blue at index 1.
        typeof(Translation_Dropdown).GetField("Keys", Private).SetValue(translation, new[] { "Ball_Red", "Ball_Blue" });
        translation.Set_Dropdown(Langage.English);
        // Index 1 is chosen before the switch, so the test can tell whether the rebuild keeps the
        // choice or falls back to 0.
        dropdown.value = 1;
        translation.Set_Dropdown(Langage.Japanese);
        Assert.Equal(new[] { "赤", "青" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal(1, dropdown.value);
        UnityEngine.Object.Destroy(go);
        UnityEngine.Host.Frame();
        // The table is static and shared between tests, so it is cleared here to keep these
        // entries out of other tests.
        Localize._localizeData.Clear();
    }

    // Nothing starts TitleCreater's camera change coroutines yet: the test steps one toward image 1 after a full fade toward image 0.
    [Fact]
    public void CameraChangeToImage1FadesOutImage0()
    {
        var go = new UnityEngine.GameObject("TitleCreater");
        // The object stays inactive, so none of the component's own start-up runs; the coroutine
        // is stepped by hand instead.
        go.SetActive(false);
        var creater = go.AddComponent<TitleCreater>();
        var images = new[] { go.AddComponent<UnityEngine.UI.RawImage>(), go.AddComponent<UnityEngine.UI.RawImage>() };
        typeof(TitleCreater).GetField("raw_image", Private).SetValue(creater, images);
        // With a fade_Step of 15, each coroutine step moves alpha by 1/15.
        typeof(TitleCreater).GetField("fade_Step", Private).SetValue(creater, 15f);
        // A single MoveNext runs the coroutine up to its first yield: image 0 ends at 14/15 ≈
        // 0.933 and image 1 at 1/15 ≈ 0.067, which add up to 1.
        creater.Camera_Change_1().MoveNext();
        // Comparing to three decimals allows for float rounding in the alpha.
        Assert.Equal(14 / 15f, images[0].color.a, 3);
        Assert.Equal(1 / 15f, images[1].color.a, 3);
        UnityEngine.Object.Destroy(go);
        UnityEngine.Host.Frame();
    }

    // Nothing reads the end-scene and heat-map texts yet: the test loads the language file from a player's folder and reads them.
    [Fact]
    public void LangageFileKeepsTheEndSceneAndHeatMapSectionsApart()
    {
        using (var run = new PlayerRun())
        {
            // The working directory points at the run's folder only for the frame in which the
            // component loads, and is then put back so later tests see the old directory.
            string folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(run.Dir);
            var go = new UnityEngine.GameObject("LangageFile");
            go.SetActive(false);
            var file = go.AddComponent<Load_LangageFile>();
            // Empty text arrays and a bare dropdown give the component the fields it needs for
            // loading, without any scene labels to update.
            foreach (string texts in new[] { "Texts_TitleScene", "Texts_Setting" })
                typeof(Load_LangageFile).GetField(texts, Private).SetValue(file, new TMPro.TextMeshProUGUI[0]);
            typeof(Load_LangageFile).GetField("langage_Dropdown", Private).SetValue(file, go.AddComponent<TMPro.TMP_Dropdown>());
            // The component is activated only once its fields are set; the following Frame lets it
            // run its start-up, which fills the static lists.
            go.SetActive(true);
            UnityEngine.Host.Frame();
            Directory.SetCurrentDirectory(folder);
            // The first entry of each static list has to be that section's own first text, so the
            // end-scene and heat-map sections are neither merged nor swapped.
            Assert.Equal("Restart", Load_LangageFile.list_EndScene[0][0]);
            Assert.Equal("Heat map", Load_LangageFile.list_HeatMap[0][0]);
            UnityEngine.Object.Destroy(go);
            UnityEngine.Host.Frame();
        }
    }

    // The title animation (the host's part, not in the scripts) hides the Sphere; this test does that part itself.
    [Fact]
    public void LetterOBecomesAPlainOOnceTheSphereIsGone()
    {
        var sphere = new UnityEngine.GameObject("Sphere");
        var letter = new UnityEngine.GameObject("Letter o");
        letter.AddComponent<UnityEngine.UI.Text>().text = "o";
        letter.AddComponent<TypefaceAnimator>();
        // title_o holds the sphere reference; while the Sphere is active, the letter stays a
        // single o.
        letter.AddComponent<title_o>().sphere = sphere;
        UnityEngine.Host.Frame();
        Assert.Equal("o", letter.GetComponent<UnityEngine.UI.Text>().text);
        // Hiding the Sphere and stepping a frame makes title_o put the o on its own padded line
        // and remove the TypefaceAnimator.
        sphere.SetActive(false);
        UnityEngine.Host.Frame();
        Assert.Equal("\n   o\n", letter.GetComponent<UnityEngine.UI.Text>().text);
        // Unity's overloaded == is used because a destroyed component compares equal to null
        // through it.
        Assert.True(letter.GetComponent<TypefaceAnimator>() == null);
        UnityEngine.Object.Destroy(sphere);
        UnityEngine.Object.Destroy(letter);
        UnityEngine.Host.Frame();
    }

    // The title types itself in; the title blocks land; the arrow hops.
    [Fact]
    public void TitleTypesItselfInTheBlocksLandWithTheirCubesAndTheArrowHops()
    {
        using (var run = new PlayerRun())
        {
            // The shows fall at 0 s (empty), at 0.7 s (the first letters typed) and at 2.9 s (the
            // whole title).
            string shown = run.Play("show TitleText\nwait 0.7\nshow TitleText\nwait 2.2\nshow TitleText\nshow TitleBlock0\nshow TitleBlock3\nshow Block3Cube3\n"
                + "show MenuGroup/Arrow\nwait 0.3\nshow MenuGroup/Arrow\n");
            Assert.Contains("TitleText \"\"", Part(shown, 0));
            Assert.Contains("TitleText \"   Br             \"", Part(shown, 1));
            Assert.Contains("TitleText \"   Breaking Blocks\"", Part(shown, 2));
            // TitleBlock0 and TitleBlock3 come to rest at mirrored x, -9 and 9.
            Assert.Contains("at (-9.0, 0.5, 0.0)", Part(shown, 3));
            Assert.Contains("at (9.0, 0.5, 0.0)", Part(shown, 4));
            Assert.Contains("at (9.5, 0.5, 0.5)", Part(shown, 5));        // dragged down from y 12
            // Carriage returns are removed so the match on the bare name line works whatever line
            // endings the log uses.
            Assert.Contains("\nTitleBlock3\n", run.Log.Replace("\r", ""));   // landed on the floor: kinematic, layer 0
            // The arrow's x, read 0.3 s apart, must differ; that difference is the hop, and the
            // range only bounds both values to ±20.
            float a = At(Part(shown, 6))[0], b = At(Part(shown, 7))[0];
            Assert.NotEqual(a, b);
            Assert.InRange(a, -20, 20);
            Assert.InRange(b, -20, 20);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void TitleCreaterStacksABasePerStartStageAndFadesToThePanelsView()
    {
        using (var run = new PlayerRun())
        {
            Directory.CreateDirectory(run.PathOf("SaveData"));
            // The file is written before Play, so the Title reads it at boot.
            File.WriteAllText(run.PathOf("SaveData/max_stage.txt"), "3");  // two stages cleared before
            string shown = run.Play(Accept + "show ConditionStage\nshow UnlimitedBase(Clone)\nshow UnlimitedBase(Clone)#1\nshow TitleView0\nshow TitleView1\n"
                + "enter TitlePanel1\nwait 0.4\nshow TitleView0\nshow TitleView1\nenter TitlePanel0\nwait 0.4\nshow TitleView0\nset ConditionStage/Dropdown 0\n");
            // Options run from the highest stage down, so with a max of 3 the range is 1 ～ 3 and
            // Stage 2 sits at index 1.
            Assert.Contains("dropdown=1 \"Stage 2\"", Part(shown, 0));
            Assert.Contains("StageRange \"1 ～ 3\"", Part(shown, 0));
            Assert.Contains("at (0.0, -20.0, 30.0)", Part(shown, 1));
            // At first there is only one base clone, at y -20.
            Assert.Contains("no such object: UnlimitedBase(Clone)#1", Part(shown, 1));
            // Entering TitlePanel1 fades view 0 to alpha 0 and view 1 to 1; entering TitlePanel0
            // brings view 0 back to 1.
            Assert.Contains("raw(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 2));
            Assert.Contains("raw(none, RGBA(1.000, 1.000, 1.000, 0.000))", Part(shown, 3));
            Assert.Contains("raw(none, RGBA(1.000, 1.000, 1.000, 0.000))", Part(shown, 4));
            Assert.Contains("raw(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 5));
            Assert.Contains("raw(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 6));
            Assert.Equal("", run.Errors);

            // In the next run, the choice of index 0 (Stage 3) made at the end of the first run is
            // kept and becomes the stage that is played.
            string next = run.Play("show ConditionStage/Dropdown\nshow UnlimitedBase(Clone)#1\nclick SettingsTab\nset text 1\nclick MenuTab\nclick Start\nclick Condition\nwait 0.3\nshow Stage\n");
            Assert.Contains("dropdown=0 \"Stage 3\"", Part(next, 0));
            // Choosing Stage 3 gives a second base clone, #1, at y 1.
            Assert.Contains("at (0.0, 1.0, 30.0)", Part(next, 1));
            Assert.Contains("Text \" Stage : 3\"", Part(next, 2));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void DwellingFillsStartAndTheModeButtonsAndThePointerDriftsTheCredits()
    {
        using (var run = new PlayerRun())
        {
            // Enter, wait and exit stand for the pointer resting on a control for that long.
            string shown = run.Play(Accept + "click Credits\nenter CreditScroll\nwait 1\nexit CreditScroll\nwait 0.5\nshow CreditCanvas\nclick Return\nshow CreditCanvas\n"
                + "enter Start\nwait 2\nshow MenuGroup\nwait 1.1\nshow MenuGroup\nenter Adventure\nwait 1\nexit Adventure\nshow Adventure\nenter Adventure\nwait 2.2\nshow Chair(Clone)\n");
            Assert.DoesNotContain("[canvas disabled]", Part(shown, 0));
            // One second on the credits scrolls them to 0.8, and they still read 0.8 half a second
            // after the pointer leaves.
            Assert.Contains("scroll=0.8", Part(shown, 0));
            Assert.Contains("CreditCanvas [canvas disabled]", Part(shown, 1));
            // After 2 s on Start its progress reads 2 and the mode buttons are not out yet; by 3.1
            // s Start is gone and Condition shows.
            Assert.Contains("StartProgress slider=2", Part(shown, 2));
            Assert.DoesNotContain("Condition image", Part(shown, 2));
            Assert.DoesNotContain("Start image", Part(shown, 3));
            Assert.Contains("Condition image", Part(shown, 3));
            // Leaving Adventure after 1 s drops its progress back to 0, so the dwell has to be
            // unbroken; a fresh 2.2 s then opens the Adventure stage with its Chair.
            Assert.Contains("AdventureProgress slider=0\n", Part(shown, 4).Replace("\r", ""));
            Assert.StartsWith("block]", Part(shown, 5));
            Assert.Contains("Chair(Clone)", Part(shown, 5));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void TabsSwitchPanelsAndDefaultsCancelKeepsAndConfirmResets()
    {
        using (var run = new PlayerRun())
        {
            // Defaults followed by Cancel keeps the changes made; Defaults followed by Confirm
            // resets them.
            string shown = run.Play(Accept + "click SettingsTab\nclick Cancel\nclick OptionTab2\nshow MenuGroup\nshow SettingsGroup\nclick WidthPlus\nset BlockTypeDropdown 1\n"
                + "click OptionTab0\nclick ControlFieldOfView\nset Rapid 1\nclick Defaults\nclick Cancel\nshow WidthNum\nclick Defaults\nclick Confirm\nshow SettingsGroup\nshow WidthNum\nshow BlockTypeDropdown\n");
            Assert.DoesNotContain("MenuGroup", Part(shown, 0));
            Assert.Contains("OptionTab2 image(none, RGBA(0.000, 0.000, 0.000, 1.000))", Part(shown, 1));
            Assert.Contains("OptionPanel2", Part(shown, 1));
            Assert.DoesNotContain("OptionPanel0", Part(shown, 1));
            Assert.DoesNotContain("DefaultsDialog", Part(shown, 1));
            // From the default width of 3, one WidthPlus gives 5; the confirmed Defaults bring it
            // back to 3.
            Assert.Contains("WidthNum \"5\"", Part(shown, 2));
            string reset = Part(shown, 3);
            // After Confirm the game panel is back at its defaults: ControlEye selected, the mouse
            // racket, Rapid off, and Gide and text on.
            Assert.Contains("ControlEye " + Tinted, reset);
            Assert.Contains("RacketImage image(Racket_Mouse", reset);
            Has(reset, "Rapid slider=0", "Gide slider=1", "text slider=1");
            Assert.DoesNotContain("DefaultsDialog", reset);
            Assert.Contains("WidthNum \"3\"", Part(shown, 4));
            Assert.Contains("dropdown=0 \"Cube\"", Part(shown, 5));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void GameAndBlockSettingsAreSavedShownAndUsedOnTheNextRun()
    {
        using (var run = new PlayerRun())
        {
            string shown = run.Play(Accept + "click SettingsTab\nclick Cancel\nclick ControlFieldOfView\nset Rapid 1\nset Gide 1\nset text 1\nset BackgroundDropdown 1\n"
                + "click OptionTab2\nclick WidthPlus\nclick HeightMinus\nset BlockTypeDropdown 1\nset BlockBreakDropdown 2\nshow TargetBlocks0\nshow RacketImage\n");
            // Width 5 times height 2 gives 10 target blocks, the same count the stage later shows
            // as Blocks 10 / 10.
            Assert.Contains("TargetBlocks0 \"10\"", Part(shown, 0));
            // Picking ControlFieldOfView switches the racket picture to the step one.
            Assert.Contains("RacketImage image(Racket_Step", Part(shown, 1));
            Assert.Equal("", run.Errors);

            string next = run.Play("click SettingsTab\nshow OptionPanel0\nclick OptionTab2\nshow OptionPanel2\nclick MenuTab\nclick Start\nclick Condition\nwait 0.3\nshow BlockNumber\n");
            string game = Part(next, 0), block = Part(next, 1);
            Assert.Contains("ControlFieldOfView " + Tinted, game);
            Assert.Contains("RacketImage image(Racket_Step", game);
            // Background index 1 is Black, shown with a black swatch.
            Has(game, "Rapid slider=1", "Gide slider=1", "text slider=1", "dropdown=1 \"Black\"", "image(ColorSwatch, RGBA(0.000, 0.000, 0.000, 1.000))");
            Has(block, "WidthNum \"5\"", "HeightNum \"2\"", "dropdown=1 \"Random presents\"", "dropdown=2 \"Cut in four\"");
            Assert.Contains("Text \" Blocks : 10 / 10\"", Part(next, 2));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void BallAndGazeTraceSettingsAreSavedShownAndUsedOnTheNextRun()
    {
        using (var run = new PlayerRun())
        {
            // Switching trail on and then off leaves it at 0; the dropdown is opened for 0.1 s so
            // its item list is shown, and the second click closes it.
            string shown = run.Play(Accept + "click SettingsTab\nclick OptionTab1\nclick BallSizePlus\nset BallColorDropdown 2\nset trail 1\nset trail 0\nclick BallColorDropdown\nwait 0.1\nshow OptionPanel1\n"
                + "click BallColorDropdown\nclick OptionTab3\nclick GazeTimePlus\nclick GazeWidthMinus\nset GazeColorDropdown 4\n");
            string ball = Part(shown, 0).Replace("\r", "");
            Assert.Contains("Swatch image(none, RGBA(0.000, 0.000, 1.000, 1.000))", ball);   // each item shows its colour
            Assert.Contains("Swatch image(none, RGBA(1.000, 0.000, 1.000, 1.000))", ball);
            // The gaze-trace choices are already in GeneralSetting.xml within the same run.
            string xml = run.Read("YOUR_RESOURCES/Settings/GeneralSetting.xml");
            Has(xml, "<GazeTraceTime>4<", "<GazeTraceWidth>4<", "<GazeTraceColor>4<");
            Assert.Equal("", run.Errors);

            string next = run.Play("click SettingsTab\nclick OptionTab1\nshow OptionPanel1\nclick OptionTab3\nshow OptionPanel3\nclick MenuTab\nclick Start\nclick Condition\nwait 0.2\nshow Ball\n");
            ball = Part(next, 0).Replace("\r", "");
            // In the next run the panel shows the saved size and colour, with the check mark only
            // on item 2, and the ball uses them.
            Has(ball, "BallSizeText \"1.10x\"", "dropdown=2 \"Blue\"", "Caption Image image(ColorSwatch, RGBA(0.000, 0.000, 1.000, 1.000))",
                "BallColorMark2 image(none, RGBA(0.000, 0.000, 1.000, 1.000))\n    Check image(", "BallColorMark0 image(none, RGBA(1.000, 0.000, 0.000, 1.000))\n    Check\n",
                "trail slider=0", "TrailMark0 image(none, RGBA(1.000, 0.957, 0.361, 1.000))");
            Has(Part(next, 1), "GazeTimeText \"4s\"", "GazeWidthText \"4px\"", "dropdown=4 \"Green\"");
            Assert.Contains("scale (1.7, 1.5, 1.7)", Part(next, 2));
            Assert.Contains("Ball material(Ball, RGBA(0.000, 0.463, 1.000, 1.000))", Part(next, 2));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void BgmOffStopsTheTitleMusicAndKeepsPlaySilentAndOnPlaysItAndIsKept()
    {
        using (var run = new PlayerRun())
        {
            // BGMOn then BGMOff leaves Off selected and the Title music stopped; On plays it
            // again; Off is picked once more before the stage starts.
            string shown = run.Play(Accept + "click SettingsTab\nclick OptionTab4\nclick BGMOn\nclick BGMOff\nshow OptionPanel4\nshow TitleBGM\nclick BGMOn\nshow BGMOn\nshow TitleBGM\n"
                + "click BGMOff\nclick MenuTab\nclick Start\nclick Condition\nwait 5\nshow SetBGM\n");
            Assert.Contains("BGMOff image(none, RGBA(1.000, 0.957, 0.361, 1.000))", Part(shown, 0));
            Assert.Contains("BGMOn image(none, RGBA(1.000, 1.000, 1.000, 1.000))", Part(shown, 0));
            Assert.DoesNotContain("♪", Part(shown, 1));
            Assert.Contains("BGMOn image(none, RGBA(1.000, 0.957, 0.361, 1.000))", Part(shown, 2));
            Assert.Contains("TitleBGM ♪Title_BGM", Part(shown, 3));
            Assert.StartsWith("block]", Part(shown, 4));
            // Five seconds in, past the 4.1 s launch, SetBGM still has no sound with BGM off.
            Assert.DoesNotContain("♪", Part(shown, 4));
            Assert.Equal("", run.Errors);

            shown = run.Play(Accept + "click SettingsTab\nclick OptionTab4\nshow BGMOff\nclick MenuTab\nclick Start\nclick Condition\nwait 5\nshow SetBGM\n");
            // The Off choice is shown again in the next run and still keeps the stage silent.
            Assert.Contains("BGMOff image(none, RGBA(1.000, 0.957, 0.361, 1.000))", Shows(shown)[0]);  // kept for the next run
            Assert.DoesNotContain("♪", Shows(shown)[1]);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void LanguageDropdownSwitchesTextsAndOptionDropdownsAndBackAndIsKept()
    {
        using (var run = new PlayerRun())
        {
            // After each language switch, look shows the tab label and the three option dropdowns.
            const string look = "show SettingsTab\nshow BlockBreakDropdown\nshow BallColorDropdown\nshow GazeColorDropdown\n";
            string shown = run.Play(Accept + "show SettingsTab\nclick SettingsTab\nclick OptionTab2\nset BlockBreakDropdown 2\nset LanguageDropdown 1\n" + look + "set LanguageDropdown 0\n" + look + "set LanguageDropdown 1\n");
            Assert.Contains("Label \"Option\"", Part(shown, 0));
            Assert.Contains("Label \"オプション\"", Part(shown, 1));
            // BlockBreakDropdown keeps index 2 while its text switches language.
            Assert.Contains("dropdown=2 \"4分割\"", Part(shown, 2));
            Assert.Contains("dropdown=0 \"赤\"", Part(shown, 3));
            // Ball colour index 0 and gaze colour index 1 are both red, in each language.
            Assert.Contains("dropdown=1 \"赤\"", Part(shown, 4));
            Assert.Contains("Label \"Option\"", Part(shown, 5));
            Assert.Contains("dropdown=2 \"Cut in four\"", Part(shown, 6));
            Assert.Contains("dropdown=0 \"Red\"", Part(shown, 7));
            Assert.Contains("dropdown=1 \"Red\"", Part(shown, 8));
            Assert.Equal("", run.Errors);

            // The next run opens in Japanese, and BackgroundDropdown's index 0 is translated as
            // well.
            string next = run.Play("wait 0.2\nshow SettingsTab\nshow LanguageDropdown\nshow BackgroundDropdown\n");
            Assert.Contains("Label \"オプション\"", Part(next, 0));
            Assert.Contains("dropdown=1 \"日本語\"", Part(next, 1));
            Assert.Contains("dropdown=0 \"緑\"", Part(next, 2));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void LangageFileSwitchesItsOwnTextsAndTheOptionDropdownsAndIsKept()
    {
        using (var run = new PlayerRun())
        {
            // LangageFileDropdown switches the texts it owns, LangTitle and LangSetting, along
            // with the option dropdowns.
            string shown = run.Play(Accept + "show LangTitle0\nset LangageFileDropdown 1\nshow LangTitle0\nshow LangSetting30\nshow BallColorDropdown\nshow BlockTypeDropdown\n"
                + "set LangageFileDropdown 0\nshow LangTitle0\nshow BallColorDropdown\nset LanguageDropdown 1\nset LangageFileDropdown 1\nshow LangTitle0\nshow BallColorDropdown\n");
            Assert.Contains("LangTitle0 \"Start\"", Part(shown, 0));
            Assert.Contains("LangTitle0 \"スタート\"", Part(shown, 1));
            Assert.Contains("LangSetting30 \"戻る\"", Part(shown, 2));
            Assert.Contains("dropdown=0 \"赤\"", Part(shown, 3));
            Assert.Contains("dropdown=0 \"キューブ\"", Part(shown, 4));
            Assert.Contains("LangTitle0 \"Start\"", Part(shown, 5));
            Assert.Contains("dropdown=0 \"Red\"", Part(shown, 6));
            Assert.Contains("LangTitle0 \"スタート\"", Part(shown, 7));   // its choice, even when the Title's language changed first
            Assert.Contains("dropdown=0 \"赤\"", Part(shown, 8));
            Assert.Equal("", run.Errors);

            // The next run keeps the file's Japanese choice with its texts, and the Title's
            // Japanese label from the first run.
            string next = run.Play("wait 0.2\nshow LangageFile\nshow SettingsTab\n");
            Assert.Contains("dropdown=1 \"日本語\"", Part(next, 0));
            Assert.Contains("LangTitle0 \"スタート\"", Part(next, 0));
            Assert.Contains("Label \"オプション\"", Part(next, 1));
            Assert.Equal("", run.Errors);
        }
    }
}
