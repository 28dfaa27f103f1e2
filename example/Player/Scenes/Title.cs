// Scene "Title" (build index 0): the title screen.
//
// Canvases and the pointer (Program.Blocked: an enabled canvas of a higher order takes the pointer):
//   LicenceCanvas 100 (enabled by LicenceAcseptManager until Yes) > CreditCanvas 30 (Canvas.enabled by CreditController)
//   > TitleCanvas, LangageFile, VibrationCanvas, GazeTraceCanvas 0 (always there, never block each other)
//   > GazeDisplay and Capture's ShutterCanvas -1 (always enabled or toggled by Z; they live on in every scene, so they sit
//   below every clickable canvas).
// Panels that scripts show and hide with SetActive stay on the order-0 canvases: each script reads its panel's children
// when it starts (Option's defaults dialog in Awake, AudioSetting_Canvas's volume panels in Start, Selected_BGM's rows
// over the first frames), so these panels are active when the scene loads.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Builds the whole Title scene in code. Root objects are made first, in the order their
    /// scripts should wake. Each script is then given its references with Set, once the objects
    /// those references point at exist.
    /// </summary>
    public static void Title()
    {
        // SettingRepository first, so GeneralSetting.xml exists before the others read it.
        Kit.Go("SettingRepository").Add<SettingRepository>();

        // The camera sits 6 up and 22 units in front of the title blocks at z 0. It is pitched 10
        // degrees down, since a positive x Euler angle tilts Unity's view downward.
        GameObject cameraGo = Kit.Go("Main Camera").Tagged("MainCamera");
        cameraGo.transform.position = new Vector3(0, 6, -22);
        cameraGo.transform.rotation = Quaternion.Euler(10, 0, 0);
        cameraGo.Add<Camera>();

        // ---- licence prompt: the highest canvas, enabled until Yes ----
        Canvas licence = Kit.Canvas("LicenceCanvas", null, 100);
        // An 85% opaque black image covers whatever the licence canvas sits above, so the scene
        // behind is dimmed while the question shows.
        Kit.Image("Backdrop", licence.transform, null, new Color(0, 0, 0, 0.85f));
        TitleLabel("Question", licence.transform, "Licence_Question");
        // Both answer buttons are made with no click handler. They are handed to
        // LicenceAcseptManager just below as Y_Btn and N_Btn.
        Button yes = TitleLabelledButton("Yes", licence.transform, null, "Licence_Yes");
        Button no = TitleLabelledButton("No", licence.transform, null, "Licence_No");
        licence.gameObject.Add<LicenceAcseptManager>().Set("LicenceCanvas", licence).Set("Y_Btn", yes).Set("N_Btn", no)
            .Set("selectSE", Kit.Audio("SelectSE", licence.transform, Kit.Clip("select")));

        // ---- gaze view (lives on across scenes): its own canvas, below every clickable one ----
        Canvas gazeCanvas = Kit.Canvas("GazeDisplay", null, -1);
        // The mark is 60% opaque white. Its sprites come from the two circle icons passed to
        // Gaze_Display as circle_Icon.
        Image gazeMark = Kit.Image("GazeMark", gazeCanvas.transform, null, new Color(1, 1, 1, 0.6f));
        // With raycastTarget off, the mark never takes a click meant for the UI beneath it.
        gazeMark.raycastTarget = false;
        gazeCanvas.gameObject.Add<Gaze_Display>().Set("circle_Icon", Kit.Sprites("GazeCircleSmall", "GazeCircleLarge"))
            .Set("move_Icon", gazeMark.gameObject).Set("canvas", gazeCanvas);

        // ---- screenshot (C) ----
        GameObject capture = Kit.Go("Capture");
        capture.Audio();
        Canvas shutterCanvas = Kit.Canvas("ShutterCanvas", capture.transform, -1);
        Image shutter = Kit.Image("Shutter", shutterCanvas.transform, null, Color.white);
        // The shutter is a full white image. Like the gaze mark, it is kept out of raycasts so it
        // cannot swallow clicks.
        shutter.raycastTarget = false;
        // The image starts disabled, so nothing white is drawn at load.
        shutter.enabled = false;
        capture.Add<Capture>().Set("Camera_Sound", Kit.Clip("camera_shutter")).Set("shutter_Image", shutter);

        // Roots whose scripts are filled below; their order is the order they wake and start.
        GameObject optionGo = Kit.Go("Option");
        GameObject audioSettingGo = Kit.Go("AudioSetting");
        GameObject muteGo = Kit.Go("Mute");
        GameObject bgmSelectGo = Kit.Go("BGMSelect");
        GameObject localizeGo = Kit.Go("Localize");
        GameObject heatMapGo = Kit.Go("HEATMAPSystem");

        // Option is added before its sounds and UI exist. Every reference it uses arrives later,
        // in the single Set chain after the Sound panel.
        Option option = optionGo.Add<Option>();
        AudioSource click = Kit.Audio("ButtumClick", optionGo.transform, Kit.Clip("button_click"));
        AudioSource sliderSound = Kit.Audio("SliderValueChange", optionGo.transform, Kit.Clip("slider_change"));
        // The three clips are listed in the same order as sceneBGMEntry given to Selected_BGM
        // (Title, Condition, Adventure). So index 0, the title clip, is the one TitleBGM plays.
        AudioClip[] sceneClips = Kit.Clips("Title_BGM", "Condition_BGM", "Adventure_BGM");
        AudioSource titleBgm = Kit.Audio("TitleBGM", optionGo.transform, sceneClips[0]);
        // playOnAwake starts the title music as soon as the object wakes, and loop repeats it.
        // Option and Selected_BGM both receive this same source.
        titleBgm.playOnAwake = true;
        titleBgm.loop = true;

        // ---- the title canvas: group tabs (Option.Option_Tab), the menu and the option window ----
        Transform ui = Kit.Canvas("TitleCanvas").transform;
        // Option_Tab(0) and Option_Tab(1) index the Group and Tab_button arrays, which are given
        // to Option as {menu, settings}. Tab 0 is therefore the menu and tab 1 the settings.
        Button menuTab = TitleLabelledButton("MenuTab", ui, () => option.Option_Tab(0), "Title_Start");
        Button settingsTab = TitleLabelledButton("SettingsTab", ui, () => option.Option_Tab(1), "Title_Option");
        Transform menu = Kit.Ui("MenuGroup", ui).transform;
        Transform settings = Kit.Ui("SettingsGroup", ui).transform;

        // Title menu: Start (dwell slider), then the mode buttons (dwell SliderTemprate).
        Button start = TitleLabelledButton("Start", menu, option.Push_TitleButton, "Title_Start");
        // The dwell slider runs from 0 to 3. It is a child of Start and is handed to the slider
        // script as its SLIDER.
        Slider startProgress = Kit.Slider("StartProgress", start.transform, 0, 3);
        start.gameObject.Add<slider>().SLIDER = startProgress.gameObject;
        TextMeshProUGUI selectMode = TitleLabel("SelectMode", menu, "Title_SelectMode");
        // Condition passes false and Adventure passes true. StageDrop uses the same flag
        // convention for the two stage dropdowns below.
        Button condition = TitleLabelledButton("Condition", menu, () => option.Push_SelectModeButton(false), "Title_Condition");
        Kit.Slider("ConditionProgress", condition.transform, 0, 2);
        condition.gameObject.Add<SliderTemprate>();
        Button adventure = TitleLabelledButton("Adventure", menu, () => option.Push_SelectModeButton(true), "Title_Adventure");
        Kit.Slider("AdventureProgress", adventure.transform, 0, 2);
        adventure.gameObject.Add<SliderTemprate>();
        // The mode label and both mode buttons are hidden at load. They go to Option as
        // SelectModeButton in the order condition, adventure, label.
        selectMode.gameObject.SetActive(false);
        condition.gameObject.SetActive(false);
        adventure.gameObject.SetActive(false);

        // Start stages: two legacy dropdowns named Dropdown, reachable as ConditionStage/Dropdown and AdventureStage/Dropdown.
        TitleLabel("StageLabel", menu, "Title_Stage");
        Transform conditionStage = Kit.Ui("ConditionStage", menu).transform;
        TitleLabel("Label", conditionStage, "Title_Condition");
        Dropdown stageDropdown = Kit.Dropdown("Dropdown", conditionStage);
        // The chosen index is discarded. StageDrop only learns which mode changed: false for the
        // Condition dropdown.
        stageDropdown.onValueChanged.AddListener(_ => option.StageDrop(false));
        Text stageRange = Kit.Text("StageRange", conditionStage);
        Transform adventureStage = Kit.Ui("AdventureStage", menu).transform;
        TitleLabel("Label", adventureStage, "Title_Adventure");
        Dropdown adventureDropdown = Kit.Dropdown("Dropdown", adventureStage);
        // This one passes true, the Adventure side of the same flag.
        adventureDropdown.onValueChanged.AddListener(_ => option.StageDrop(true));
        Text adventureRange = Kit.Text("StageRange", adventureStage);
        TitleLabel("TargetBlocksLabel", menu, "Option_TargetBlocks");
        // Both target-block counts start as "0". They go to Option as Text_num, with index 0 and
        // index 1 in this order.
        TextMeshProUGUI[] targetBlocks = { Kit.Tmp("TargetBlocks0", menu, "0"), Kit.Tmp("TargetBlocks1", menu, "0") };
        Button credits = TitleLabelledButton("Credits", menu, null, "Title_Credits");
        // The hopping arrow is listed with the two tabs and Credits in SetFalse_Object. Option
        // therefore receives all four as one group.
        GameObject arrow = Kit.Image("Arrow", menu).gameObject;
        arrow.Add<HoppingArrow>();

        // Option window: five tabs (OptionTab_Button / OptionTab_Panel), each panel below.
        string[] tabKeys = { "Option_Tab_Game", "Option_Tab_Ball", "Option_Tab_Block", "Option_Tab_Gaze", "Option_Tab_Sound" };
        // Tab i and panel i are made in matching index order, and both arrays go to Option. The
        // pairing depends on keeping the two loops aligned.
        var optionTabs = new Button[5];
        var optionPanels = new GameObject[5];
        for (int i = 0; i < 5; i++) optionTabs[i] = TitleLabelledButton("OptionTab" + i, settings, null, tabKeys[i]);
        for (int i = 0; i < 5; i++) optionPanels[i] = Kit.Image("OptionPanel" + i, settings, null, new Color(1, 1, 1, 0.9f)).gameObject;
        // These five names are only aliases for the panel array, in the order Game, Ball, Block,
        // Gaze, Sound of tabKeys.
        Transform game = optionPanels[0].transform, ball = optionPanels[1].transform, block = optionPanels[2].transform,
            gaze = optionPanels[3].transform, sound = optionPanels[4].transform;

        // Defaults: the dialog's buttons in order Cancel, Confirm (Option reads them when it wakes, so the dialog is active
        // at load; nothing but Cancel/Confirm hides it).
        Button defaults = TitleLabelledButton("Defaults", settings, null, "Option_Defaults");
        // The dialog is a dark, nearly opaque image on the settings group. Its children are
        // created in order: question, Cancel, Confirm.
        GameObject dialog = Kit.Image("DefaultsDialog", settings, null, new Color(0.2f, 0.2f, 0.2f, 0.95f)).gameObject;
        TitleLabel("DefaultsQuestion", dialog.transform, "Option_DefaultsQuestion");
        // Cancel and Confirm get no click handler here. Option receives the dialog itself as
        // defalt_dialog_Panel.
        TitleLabelledButton("Cancel", dialog.transform, null, "Option_Cancel");
        TitleLabelledButton("Confirm", dialog.transform, null, "Option_Confirm");

        // Game: control mode (RacketImage shows it), power mode, guide, background colour, text display.
        TitleLabel("ControlModeLabel", game, "Option_ControlMode");
        // The order Eye, FieldOfView, EyeTracking gives indices 0 to 2 in eyeOrOneSwitch_Btn. The
        // eye-tracking button is therefore control[2].
        Button[] control =
        {
            TitleLabelledButton("ControlEye", game, null, "Option_Control_Eye"),
            TitleLabelledButton("ControlFieldOfView", game, null, "Option_Control_FieldOfView"),
            TitleLabelledButton("ControlEyeTracking", game, null, "Option_Control_EyeTracking"),
        };
        control[2].gameObject.Add<GazeFlagChecker>();  // the eye-tracking mode is for the gaze only
        control[2].interactable = false;  // GazeFlagChecker reacts to changes only; the gaze starts off
        Image racketImage = Kit.Image("RacketImage", game);
        // The initialiser lambda fills the image and three racket sprites, one per control button
        // above.
        racketImage.gameObject.Add<RacketImage>(r => { r.image = racketImage; r.RacketControl = Kit.Sprites("Racket_Mouse", "Racket_Step", "Racket_Sweep"); });
        TitleLabel("PowerModeLabel", game, "Option_PowerMode");
        // Each TitleSwitch object name is its save key, so "Rapid", "Gide" and "text" must stay as
        // they are. GeneralSetting.None is passed because these switches are not tied to a
        // GeneralSetting entry.
        Slider rapid = TitleSwitch("Rapid", game, option, SettingRepository.GeneralSetting.None);
        TitleLabel("GuideLabel", game, "Option_Guide");
        Slider guide = TitleSwitch("Gide", game, option, SettingRepository.GeneralSetting.None);
        TitleLabel("BackgroundLabel", game, "Option_Background");
        // The background items carry BackGroundDropdownItem. Two keys are given for them in
        // Keys_Background_Color.
        TMP_Dropdown background = TitleImageDropdown("BackgroundDropdown", game, typeof(BackGroundDropdownItem));
        TitleLabel("TextDisplayLabel", game, "Option_TextDisplay");
        Slider textDisplay = TitleSwitch("text", game, option, SettingRepository.GeneralSetting.None);

        // Ball: size, colour (BallColor marks), trail (TrailButton tints).
        TitleLabel("BallSizeLabel", ball, "Option_BallSize");
        // Ball size runs from 0.5 to 2 and starts at 1. Every change also calls
        // Option.Slider_ValueChange.
        Slider ballSize = Kit.Slider("BallSizeSlider", ball, 0.5f, 2f, 1f, onChange: _ => option.Slider_ValueChange());
        Button ballSizePlus = Kit.Button("BallSizePlus", ball, null, "+");
        Button ballSizeMinus = Kit.Button("BallSizeMinus", ball, null, "-");
        TextMeshProUGUI ballSizeText = Kit.Tmp("BallSizeText", ball);
        TitleLabel("BallColourLabel", ball, "Option_BallColour");
        TMP_Dropdown ballColor = TitleImageDropdown("BallColorDropdown", ball, typeof(BallDropdownItem));
        // The six colours follow Keys_BallColor's order: Red, White, Blue, Yellow, Green, Magenta.
        // Mark i with mynum i therefore stands for key i.
        Color[] ballColors = { Color.red, Color.white, Color.blue, Color.yellow, Color.green, Color.magenta };
        for (int i = 0; i < 6; i++)
        {
            Image mark = Kit.Image("BallColorMark" + i, ball, null, ballColors[i]);
            Image check = Kit.Image("Check", mark.transform);
            // n copies i so each lambda keeps its own index. A for loop's variable is one shared
            // variable, so a lambda run after the loop would see 6 for every mark.
            int n = i;
            mark.gameObject.Add<BallColor>(b => { b.image = check; b.mynum = n; });
        }
        TitleLabel("TrailLabel", ball, "Option_Trail");
        Slider trail = TitleSwitch("trail", ball, option, SettingRepository.GeneralSetting.None);
        for (int i = 0; i < 2; i++)
        {
            int n = i;
            // The two trail marks get mynum 0 and 1, again through a per-iteration copy of i.
            Kit.Image("TrailMark" + i, ball).gameObject.Add<TrailButton>(t => t.mynum = n);
        }

        // Block: blocks per row and column, shape, break effect.
        TitleLabel("WidthLabel", block, "Option_Width");
        // Width is a whole number from 1 to 5, starting at 2. With height's default of 3, the
        // default grid is 2 blocks by 3.
        Slider width = Kit.Slider("WidthSlider", block, 1, 5, 2, true, _ => option.Slider_ValueChange());
        Button widthPlus = Kit.Button("WidthPlus", block, null, "+");
        Button widthMinus = Kit.Button("WidthMinus", block, null, "-");
        TextMeshProUGUI widthNum = Kit.Tmp("WidthNum", block);
        TitleLabel("HeightLabel", block, "Option_Height");
        // Height is a whole number from 1 to 8, starting at 3.
        Slider height = Kit.Slider("HeightSlider", block, 1, 8, 3, true, _ => option.Slider_ValueChange());
        Button heightPlus = Kit.Button("HeightPlus", block, null, "+");
        Button heightMinus = Kit.Button("HeightMinus", block, null, "-");
        TextMeshProUGUI heightNum = Kit.Tmp("HeightNum", block);
        TitleLabel("BlockShapeLabel", block, "Option_BlockShape");
        // A null swatch type gives the block dropdowns only the item image, with no swatch script.
        TMP_Dropdown blockType = TitleImageDropdown("BlockTypeDropdown", block, null);
        TitleLabel("BreakEffectLabel", block, "Option_BreakEffect");
        TMP_Dropdown blockBreak = TitleImageDropdown("BlockBreakDropdown", block, null);

        // Gaze: gaze trace (enable, time, width, colour), heat map switch, gaze view panel. The time and width sliders and their
        // texts start at their minimum; Option's loading of another saved value fires their listeners, which write its text.
        TitleLabel("GazeTraceLabel", gaze, "Option_GazeTrace");
        // This is the only TitleSwitch tied to a real GeneralSetting, GazeTraceEnable. Its object
        // name "gazeTraceEnable_Key" is its save key.
        Slider traceEnable = TitleSwitch("gazeTraceEnable_Key", gaze, option, SettingRepository.GeneralSetting.GazeTraceEnable);
        TitleLabel("GazeTimeLabel", gaze, "Option_GazeTraceTime");
        // Trace time is a whole number from 1 to 10, shown with "s". Trace width is 1 to 20, shown
        // with "px".
        Slider traceTime = Kit.Slider("GazeTimeSlider", gaze, 1, 10, 1, true, _ => option.Slider_ValueChange());
        // The gaze buttons are made minus first, and their Btn arrays below are {minus, plus}.
        // Ball size, width and height instead pass {plus, minus}.
        Button traceTimeMinus = Kit.Button("GazeTimeMinus", gaze, null, "-");
        Button traceTimePlus = Kit.Button("GazeTimePlus", gaze, null, "+");
        TextMeshProUGUI traceTimeText = Kit.Tmp("GazeTimeText", gaze, "1s");
        TitleLabel("GazeWidthLabel", gaze, "Option_GazeTraceWidth");
        Slider traceWidth = Kit.Slider("GazeWidthSlider", gaze, 1, 20, 1, true, _ => option.Slider_ValueChange());
        Button traceWidthMinus = Kit.Button("GazeWidthMinus", gaze, null, "-");
        Button traceWidthPlus = Kit.Button("GazeWidthPlus", gaze, null, "+");
        TextMeshProUGUI traceWidthText = Kit.Tmp("GazeWidthText", gaze, "1px");
        TitleLabel("GazeColourLabel", gaze, "Option_GazeTraceColour");
        TMP_Dropdown traceColor = TitleImageDropdown("GazeColorDropdown", gaze, typeof(GazeTraceDropdownITem));

        // HEATMAPSystem is added before its buttons, so their clicks can be bound straight to its
        // On and Off methods.
        HEATMAPSystem heatMap = heatMapGo.Add<HEATMAPSystem>();
        TitleLabel("HeatMapLabel", gaze, "Option_HeatMap");
        // HEATON and HEATOFF are set as public fields on the component, not through Set.
        heatMap.HEATON = TitleLabelledButton("HEATON", gaze, heatMap.On, "Common_On").gameObject;
        heatMap.HEATOFF = TitleLabelledButton("HEATOFF", gaze, heatMap.Off, "Common_Off").gameObject;

        GameObject gazeView = Kit.Ui("GazeViewPanel", gaze);
        Image gazeViewBack = Kit.Image("GazeViewBackground", gazeView.transform, null, Color.red);
        TextMeshProUGUI gazeViewText = Kit.Tmp("GazeViewText", gazeView.transform, "OFF");
        // The view switch is a whole 0..1 slider starting at 0. This matches the "OFF" text and
        // red background it is made with.
        Slider gazeViewSwitch = Kit.Slider("GazeViewSwitch", gazeView.transform, 0, 1, 0, true);
        Button[] gazeIcons = { Kit.Button("GazeIconButton0", gazeView.transform), Kit.Button("GazeIconButton1", gazeView.transform) };
        // GazeViewPropaty receives the switch, its text, its background and the two icon buttons
        // in creation order.
        gazeView.Add<GazeViewPropaty>().Set("Enable_Swich", gazeViewSwitch).Set("enable_Text", gazeViewText).Set("backGround", gazeViewBack)
            .Set("IconButton", gazeIcons);

        // Sound: title BGM on/off.
        TitleLabel("BGMLabel", sound, "Option_BGM");
        // BGM_Push(0) is On and BGM_Push(1) is Off. BGM_image is {bgmOn, bgmOff}, so each index
        // points at its own button image.
        Image bgmOn = TitleLabelledButton("BGMOn", sound, () => option.BGM_Push(0), "Common_On").GetComponent<Image>();
        Image bgmOff = TitleLabelledButton("BGMOff", sound, () => option.BGM_Push(1), "Common_Off").GetComponent<Image>();
        Text bgmState = Kit.Text("BGMState", sound);

        // Every Option reference is passed in one chain, after all title objects exist. Each Keys_
        // array lists as many keys as its sprites or colours: two block types, three breaks, six
        // ball colours. Gaze trace colours get eight keys. The titleBGM passed here is the same
        // source Selected_BGM receives.
        option.Set("ButtumClick", click).Set("SliderValueChange", sliderSound).Set("titleBGM", titleBgm)
            .Set("BGM_image", new[] { bgmOn, bgmOff }).Set("BGM_text", bgmState)
            .Set("OptionTab_Button", optionTabs).Set("OptionTab_Panel", optionPanels)
            .Set("defalt_Button", defaults).Set("defalt_dialog_Panel", dialog)
            .Set("Width_slider", width).Set("widthNum_Text", widthNum).Set("widthSlider_Btn", new[] { widthPlus, widthMinus })
            .Set("Height_slider", height).Set("heightNum_Text", heightNum).Set("heightSlider_Btn", new[] { heightPlus, heightMinus })
            .Set("eyeOrOneSwitch_Btn", control).Set("powermodeEnable_Slider", rapid)
            .Set("blockType_Dropdown", blockType).Set("blockType_Sprite", Kit.Sprites("BlockType_Cube", "BlockType_Present"))
            .Set("blockBreak_Dropdown", blockBreak).Set("blockBreak_Sprite", Kit.Sprites("Break_Explosion", "Break_Split", "Break_FourCut"))
            .Set("ballSize_Slider", ballSize).Set("ballSize_Btn", new[] { ballSizePlus, ballSizeMinus }).Set("ballSize_Text", ballSizeText)
            .Set("ballColor_Dropdown", ballColor).Set("ballColor_Sprite", Kit.Sprite("ColorSwatch")).Set("ballTrailEnable_Slider", trail)
            .Set("Ball_Material", SharedBallMaterial).Set("racketGuideEnable_Slider", guide)
            .Set("backgroundColor_Dropdown", background).Set("backgroundTextEnable_Slider", textDisplay)
            .Set("gazeTraceColor_Dropdown", traceColor)
            .Set("gazeTraceTime_Slider", traceTime).Set("gazeTraceTime_Btn", new[] { traceTimeMinus, traceTimePlus }).Set("gazeTraceTime_Text", traceTimeText)
            .Set("gazeTraceWidth_Slider", traceWidth).Set("gazeTraceWidth_Btn", new[] { traceWidthMinus, traceWidthPlus }).Set("gazeTraceWidth_Text", traceWidthText)
            .Set("gazeTraceEnable_Slider", traceEnable).Set("spriteImage", Kit.Sprite("GazeTraceSwatch"))
            .Set("dropdown", stageDropdown).Set("stage_text", stageRange).Set("dropdown_A", adventureDropdown).Set("stage_text_A", adventureRange)
            .Set("TitleButton", start.gameObject)
            .Set("SetFalse_Object", new[] { menuTab.gameObject, settingsTab.gameObject, credits.gameObject, arrow })
            .Set("SelectModeButton", new[] { condition.gameObject, adventure.gameObject, selectMode.gameObject })
            .Set("Keys_BlockType", new[] { "Block_Cube", "Block_Present" })
            .Set("Keys_BlockBreak", new[] { "Break_Explosion", "Break_Split", "Break_FourCut" })
            .Set("Keys_BallColor", new[] { "Ball_Red", "Ball_White", "Ball_Blue", "Ball_Yellow", "Ball_Green", "Ball_Magenta" })
            .Set("Keys_Background_Color", new[] { "Background_Green", "Background_Black" })
            .Set("Keys_Gazetrace", new[] { "Gaze_Black", "Gaze_Red", "Gaze_Yellow", "Gaze_Magenta", "Gaze_Green", "Gaze_Cyan", "Gaze_Blue", "Gaze_White" })
            .Set("Text_num", targetBlocks)
            .Set("Group", new[] { menu.gameObject, settings.gameObject }).Set("Tab_button", new[] { menuTab.gameObject, settingsTab.gameObject });

        // ---- always on the title canvas: language, gaze or mouse, sound settings, mute, BGM choice ----
        TitleLabel("LanguageLabel", ui, "Title_Language");
        // This language dropdown belongs to Localize. Load_LangageFile gets a separate one on its
        // own canvas.
        TMP_Dropdown language = Kit.TmpDropdown("LanguageDropdown", ui);
        localizeGo.Add<Localize>().Set("font_Asset", Kit.Font("Localize_Font")).Set("dropdown", language);

        // The GazeMouse label reuses the Option_Control_EyeTracking translation key.
        GameObject gazeMouse = TitleLabelledButton("GazeMouse", ui, null, "Option_Control_EyeTracking").gameObject;
        GazeMouceButton gazeMouseButton = gazeMouse.Add<GazeMouceButton>();
        // The click is bound with AddListener. The button had to exist before GazeMouceButton
        // could be added to it, so no handler could be passed when it was made.
        gazeMouse.GetComponent<Button>().onClick.AddListener(gazeMouseButton.Push);

        // AudioSetting_Canvas: the open button (hidden while the panel is open), the panel with Back and the BGM / SE volume
        // panels; each volume panel: own Image, icon Image, label and value texts (in that order), slider, buttons.
        var audioSetting = audioSettingGo.Add<AudioSetting_Canvas>();
        // The open button calls AudioSettingButton_Push. It is inactive at load because the panel
        // below starts open.
        GameObject audioOpen = TitleLabelledButton("AudioSettingButton", ui, audioSetting.AudioSettingButton_Push, "Option_Tab_Sound").gameObject;
        audioOpen.SetActive(false);
        // The panel is a nearly opaque dark image holding Back and both volume panels.
        GameObject audioPanel = Kit.Image("AudioPanel", ui, null, new Color(0.1f, 0.1f, 0.1f, 0.9f)).gameObject;
        GameObject audioBack = TitleLabelledButton("AudioBack", audioPanel.transform, audioSetting.BackButton_Push, "Title_Return").gameObject;
        GameObject[] volumePanels = new GameObject[2];
        string[] mixNames = { "BGM", "SE" };
        for (int i = 0; i < 2; i++)
        {
            // n and m are per-iteration copies, so each slider and button lambda keeps its own
            // index. Index 0 is BGM and index 1 is SE.
            int n = i;
            string m = mixNames[i];
            // The creation order here yields the child order the comment above requires. Moving
            // one of these calls changes the order AudioSetting_Canvas receives.
            GameObject panel = Kit.Image(m, audioPanel.transform).gameObject;
            Kit.Image(m + "Icon", panel.transform);
            TitleLabel(m + "Label", panel.transform, i == 0 ? "Option_BGM" : "Option_SE");
            Kit.Tmp(m + "Value", panel.transform, "0");
            // Volume is a whole number from 0 to 100, starting at 80. Changes call ValueChange
            // with the panel's index.
            Kit.Slider(m + "Slider", panel.transform, 0, 100, 80, true, _ => audioSetting.ValueChange(n));
            // The Up, Down and Mute buttons pass the same index. Their labels show steps of 10.
            Kit.Button(m + "Up", panel.transform, () => audioSetting.ValueUp_Button(n), "+10");
            Kit.Button(m + "Down", panel.transform, () => audioSetting.ValueDown_Button(n), "-10");
            Kit.Button(m + "Mute", panel.transform, () => audioSetting.MuteButton(n), "Mute");
            volumePanels[i] = panel;
        }
        // mix_name is the same array that named the panels, so the names line up with the
        // volume_panels indices.
        audioSetting.Set("backbutton", audioBack).Set("audiosettingbutton", audioOpen).Set("base_panel", audioPanel)
            .Set("volume_panels", volumePanels).Set("aud_mixer", new AudioMixer("BGM", "SE") { name = "Mixer" })
            .Set("vol_images", Kit.Sprites("Volume0", "Volume1", "Volume2", "Volume3")).Set("mix_name", mixNames);

        Button mute = Kit.Button("MuteButton", ui);
        // The mute button cycles through four sprites, in the order None, BGM, SE, Both.
        muteGo.Add<BGM_SE_MuteManagement>().Set("selectSE", Kit.Audio("SelectSE", muteGo.transform, Kit.Clip("select")))
            .Set("muteState_Button", mute).Set("muteState_Sprite", Kit.Sprites("Mute_None", "Mute_BGM", "Mute_SE", "Mute_Both"));

        // Selected_BGM: one row (label + dropdown) per scene entry is made under BGMList from the row prefab.
        var selected = bgmSelectGo.Add<Selected_BGM>();
        GameObject bgmPanel = Kit.Image("BGMSelectPanel", ui, null, new Color(0.1f, 0.1f, 0.1f, 0.9f)).gameObject;
        Transform bgmList = Kit.Ui("BGMList", bgmPanel.transform).transform;
        Image bgmImage = Kit.Image("BGMImage", bgmPanel.transform);
        Kit.Button("BGMClose", bgmPanel.transform, selected.TestBGM_Stop, "Close");
        // The row template has no parent. It is made into a prefab before its SceneName text and
        // dropdown are added as children.
        GameObject bgmRow = Kit.Prefab(Kit.Ui("BGMRow", null));
        Kit.Tmp("SceneName", bgmRow.transform);
        Kit.TmpDropdown("BGMDropdown", bgmRow.transform);
        // There are three scene entries and three default clips, each listed in the same order, so
        // entry i pairs with clip i.
        selected.Set("sceneBGMEntry", new[] { "Title", "Condition", "Adventure" }).Set("bgmDefaltClip", sceneClips)
            .Set("bgmDropdownObj", bgmRow).Set("bgmDropdownObj_Parent", bgmList)
            .Set("defaltbgm_audiosource", bgmSelectGo.Audio(Kit.Clip("Default_BGM")))
            .Set("titlebgm_audiosource", titleBgm).Set("audio_image", bgmImage).Set("audio_sprite", Kit.Sprites("Audio_On", "Audio_Off"));

        // ---- title art ----
        Titleanime anime = Kit.Go("TitleAnime").Add<Titleanime>();
        Text titleText = Kit.Text("TitleText", ui);
        titleText.gameObject.Add<TitleText>().E = anime;
        // The sphere is drawn without a collider. title_o on the letter "o" receives it.
        GameObject sphere = TitleSolid("Sphere", null, new Vector3(-1.2f, 8, 0), Vector3.one * 1.5f, Kit.Material("Sphere", Color.white), false);
        Text letterO = Kit.Text("Letter o", ui, "o");
        letterO.gameObject.Add<TypefaceAnimator>();
        letterO.gameObject.Add<title_o>().sphere = sphere;

        // Four title blocks fall onto the floor; each drags its six cubes (no colliders) to its height while it falls.
        TitleSolid("Floor", null, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 10), Kit.Material("Floor", new Color(0.3f, 0.3f, 0.3f)), true).Tagged("floor");
        // TitleCubes only groups the cubes. They are not parented to their falling blocks, so they
        // must be carried to the block's height rather than moved with it.
        Transform cubes = Kit.Go("TitleCubes").transform;
        for (int b = 0; b < 4; b++)
        {
            // Blocks sit 6 apart in x and 2 apart in height. For example, b=0 starts at (-9,6,0)
            // and b=3 at (9,12,0), so later blocks fall further.
            var pos = new Vector3(-9 + b * 6, 6 + b * 2, 0);
            // A title block has a box collider but no material, and its Rigidbody lets it fall
            // onto the floor's collider.
            GameObject titleBlock = TitleSolid("TitleBlock" + b, null, pos, new Vector3(2, 1, 2), null, true);
            titleBlock.Add<Rigidbody>();
            var parts = new GameObject[6];
            for (int c = 0; c < 6; c++)
            {
                // c%2 picks x = -0.5 or 0.5, and c/2 picks z = -0.5, 0.5 or 1.5, giving a 2 by 3
                // grid. For example, c=5 sits at (0.5, 0, 1.5) from the block.
                var offset = new Vector3(c % 2 == 0 ? -0.5f : 0.5f, 0, c / 2 == 0 ? -0.5f : c / 2 == 1 ? 0.5f : 1.5f);
                // Block b uses colour b from red, yellow, green, cyan. All six cubes of a block
                // share one material named TitleCube plus b.
                parts[c] = TitleSolid("Block" + b + "Cube" + c, cubes, pos + offset, Vector3.one, Kit.Material("TitleCube" + b, new[] { Color.red, Color.yellow, Color.green, Color.cyan }[b]), false);
                // Every cube is moved to layer 10.
                parts[c].layer = 10;
            }
            titleBlock.Add<title_4block>().Set("cube", parts);
        }

        // TitleCreater stacks copies of its base (a prefab) and fades between two camera views as the pointer enters a panel.
        GameObject unlimitedBase = Kit.Prefab(TitleSolid("UnlimitedBase", null, new Vector3(0, -20, 30), new Vector3(10, 1, 10), Kit.Material("UnlimitedBase", Color.gray), false));
        // View camera i, raw image i and panel i share one index. The panel with num 0 belongs to
        // view 0.
        Camera[] viewCameras = { Kit.Go("ViewCamera0").Add<Camera>(), Kit.Go("ViewCamera1").Add<Camera>() };
        RawImage[] views = { Kit.RawImage("TitleView0", ui), Kit.RawImage("TitleView1", ui) };
        TitleCreater creater = Kit.Go("TitleCreater").Add<TitleCreater>();
        creater.Set("Unlimited_Base", unlimitedBase).Set("Camera", viewCameras).Set("raw_image", views);
        // The panels are fully transparent images: invisible, but each still carries OnPanel with
        // its index and the creater.
        for (int i = 0; i < 2; i++) Kit.Image("TitlePanel" + i, ui, null, new Color(1, 1, 1, 0)).gameObject.Add<OnPanel>().Set("num", i).Set("TC", creater);

        // ---- credits: a canvas above the title, shown by Credits and hidden by Return ----
        Canvas creditCanvas = Kit.Canvas("CreditCanvas", null, 30);
        // The credits canvas starts disabled, so at load it is neither drawn nor in the pointer's
        // way.
        creditCanvas.enabled = false;
        Kit.Text("CreditText", creditCanvas.transform, "Breaking Blocks\n\nCredits");
        Scrollbar creditScroll = Kit.Scrollbar("CreditScroll", creditCanvas.transform, 1);
        // Scrollvalue's scrollber is given the scrollbar's own object.
        creditScroll.gameObject.Add<Scrollvalue>().scrollber = creditScroll.gameObject;
        Button creditReturn = TitleLabelledButton("Return", creditCanvas.transform, null, "Title_Return");
        Kit.Go("Credit").Add<CreditController>().Set("credit_Button", credits).Set("return_Button", creditReturn).Set("credit_Canvas", creditCanvas);

        // ---- Load_LangageFile: its own title and setting texts (file order) and language dropdown ----
        Canvas langCanvas = Kit.Canvas("LangageFile");
        TMP_Dropdown langDropdown = Kit.TmpDropdown("LangageFileDropdown", langCanvas.transform);
        // The canvas gets exactly 12 title texts and 31 setting texts, LangTitle0 to 11 and
        // LangSetting0 to 30.
        var titleTexts = new TextMeshProUGUI[12];
        for (int i = 0; i < titleTexts.Length; i++) titleTexts[i] = Kit.Tmp("LangTitle" + i, langCanvas.transform);
        var settingTexts = new TextMeshProUGUI[31];
        for (int i = 0; i < settingTexts.Length; i++) settingTexts[i] = Kit.Tmp("LangSetting" + i, langCanvas.transform);
        // The same five dropdown objects are given to Option, so both scripts act on one shared
        // set.
        langCanvas.gameObject.Add<Load_LangageFile>().Set("Japanese_Font", Kit.Font("Japanese_Font"))
            .Set("Texts_TitleScene", titleTexts).Set("Texts_Setting", settingTexts)
            .Set("dropdown_BlockBreak", blockBreak).Set("dropdown_BlockType", blockType).Set("dropdown_BallColor", ballColor)
            .Set("dropdown_backgroundColor", background).Set("dropdown_GazeTraceColor", traceColor).Set("langage_Dropdown", langDropdown);

        // ---- vibration device: the spinner starts first (its Start clears the flag the searches set) ----
        Transform vibe = Kit.Canvas("VibrationCanvas").transform;
        Kit.Image("Spinner", vibe).gameObject.Add<Image_Rotation>();
        // One VibemanState prefab is handed to both vibration managers as vibeman_states.
        GameObject vibemanState = Kit.Prefab(Kit.Go("VibemanState"));
        vibemanState.Add<VibemanState>();

        GameObject vibePanel = Kit.Image("VibemanPanel", vibe).gameObject;
        var vibeman = vibePanel.Add<VibemanManager_20210716>();
        TextMeshProUGUI vibeText = Kit.Tmp("VibeText", vibePanel.transform, "Vibration");
        TextMeshProUGUI vibeVersion = Kit.Tmp("VibeVersion", vibePanel.transform);
        Image vibeImage = Kit.Image("VibeImage", vibePanel.transform);
        // The relay toggle starts off.
        Toggle relay = Kit.Toggle("RelayToggle", vibePanel.transform, false, null, "Relay");
        TMP_Dropdown com = Kit.TmpDropdown("COMDropdown", vibePanel.transform);
        // As with the stage dropdowns, the chosen index is discarded. The manager is only told
        // that the COM port choice changed.
        com.onValueChanged.AddListener(_ => vibeman.COMport_DropDownChange());
        // This is a fully transparent image passed as dropdown_raycastimage.
        Image vibeRaycast = Kit.Image("VibeRaycast", vibePanel.transform, null, new Color(0, 0, 0, 0));
        Kit.Button("VibeSearch", vibePanel.transform, vibeman.VibeManSerch_Button, "Search");
        TextMeshProUGUI vibeTime = Kit.Tmp("VibeTime", vibePanel.transform);
        // Each press changes the time value by 100, up or down.
        Kit.Button("VibeTimePlus", vibePanel.transform, () => vibeman.ChangeTimeValue(100), "+");
        Kit.Button("VibeTimeMinus", vibePanel.transform, () => vibeman.ChangeTimeValue(-100), "-");
        vibeman.Set("text_tmp", vibeText).Set("time_tmp", vibeTime).Set("dropdown_raycastimage", vibeRaycast).Set("bata_tmp", vibeVersion)
            .Set("image", vibeImage).Set("toggle", relay).Set("com_dropdown_tmp", com).Set("vibeman_states", vibemanState);

        // The older panel shares the vibration canvas. It gets a work dropdown and two sprites but
        // no search or time buttons.
        GameObject oldPanel = Kit.Image("VibemanOldPanel", vibe).gameObject;
        var oldVibeman = oldPanel.Add<VibemanManager_20200826>();
        TextMeshProUGUI oldText = Kit.Tmp("OldVibeText", oldPanel.transform, "Vibration (2020)");
        TextMeshProUGUI oldVersion = Kit.Tmp("OldVibeVersion", oldPanel.transform);
        Image oldImage = Kit.Image("OldVibeImage", oldPanel.transform);
        TMP_Dropdown work = Kit.TmpDropdown("OldWorkDropdown", oldPanel.transform);
        // Changing the work dropdown only calls DropDownValueChange, without the index.
        work.onValueChanged.AddListener(_ => oldVibeman.DropDownValueChange());
        Image oldRaycast = Kit.Image("OldVibeRaycast", oldPanel.transform, null, new Color(0, 0, 0, 0));
        TMP_Dropdown oldCom = Kit.TmpDropdown("OldCOMDropdown", oldPanel.transform);
        TextMeshProUGUI oldTime = Kit.Tmp("OldVibeTime", oldPanel.transform);
        oldVibeman.Set("text_tmp", oldText).Set("time_tmp", oldTime).Set("work_dropdown_tmp", work).Set("dropdown_raycastimage", oldRaycast)
            .Set("bata_tmp", oldVersion).Set("image", oldImage).Set("b1_sprite", Kit.Sprite("Vibeman_B1")).Set("b2_sprite", Kit.Sprite("Vibeman_B2"))
            .Set("com_dropdown_tmp", oldCom).Set("vibeman_states", vibemanState);

        // ---- gaze trace: Option's trace settings restart GazeLinkLine_Create (FindObjectOfType), so the title has one ----
        Canvas traceCanvas = Kit.Canvas("GazeTraceCanvas");
        // The line template is an Image made with no parent and then turned into a prefab. The
        // pointer template gets a SpriteRenderer after becoming a prefab.
        GameObject traceLine = Kit.Prefab(Kit.Image("GazeTraceLine", null).gameObject);
        GameObject tracePointer = Kit.Prefab(Kit.Go("GazePointer"));
        tracePointer.Add<SpriteRenderer>().sprite = Kit.Sprite("GazePointer");
        // The trace canvas transform is passed as gazeLinkLineCanvas_Transform, together with the
        // two templates.
        Kit.Go("GazeLinkLine").Add<GazeLinkLine_Create>().Set("gazeLinkLineCanvas_Transform", traceCanvas.transform)
            .Set("gazeLinkLine_Obj", traceLine).Set("gazePointer_Obj", tracePointer);
    }

    /// <summary>A TMP text showing a row of Localize_TextFile.csv through Translation.</summary>
    static TextMeshProUGUI TitleLabel(string name, Transform parent, string key)
    {
        // The label is a plain TMP text. Translation receives only its key, and the text starts
        // empty until translated.
        TextMeshProUGUI text = Kit.Tmp(name, parent);
        text.gameObject.Add<Translation>().Set("key", key);
        return text;
    }

    /// <summary>A button (Image + Button) whose TMP label is translated.</summary>
    static Button TitleLabelledButton(string name, Transform parent, UnityAction onClick, string key)
    {
        // Every labelled button's text is a child named "Label", so the same name repeats under
        // each button.
        Button button = Kit.Button(name, parent, onClick);
        TitleLabel("Label", button.transform, key);
        return button;
    }

    /// <summary>An on/off slider with EnableSlider_Management (its object name is its save key) and its On/Off text;
    /// onValueChanged → Slider_ValueChange, as the option's switches are wired.</summary>
    static Slider TitleSwitch(string name, Transform parent, Option option, SettingRepository.GeneralSetting setting)
    {
        // The switch is a whole 0..1 slider starting at 0, matching its "Off" text.
        Slider s = Kit.Slider(name, parent, 0, 1, 0, true);
        TextMeshProUGUI state = Kit.Tmp("State", s.transform, "Off");
        var manage = s.gameObject.Add<EnableSlider_Management>().Set("value_GeneralSetting", setting).Set("enable_Slider", s).Set("enable_Txt", state);
        // Listeners run in the order added: the switch's EnableSlider_Management first, then
        // Option.
        s.onValueChanged.AddListener(_ => manage.Slider_ValueChange());
        s.onValueChanged.AddListener(_ => option.Slider_ValueChange());
        return s;
    }

    /// <summary>A TMP dropdown whose caption and items show the option's image; a colour dropdown's item also carries
    /// its swatch script with the swatch as the item's last Image.</summary>
    static TMP_Dropdown TitleImageDropdown(string name, Transform parent, Type swatch)
    {
        // itemImage is filled inside the template callback. After Kit.TmpDropdown returns,
        // d.itemImage gets whatever the callback left there, or null if it never ran.
        Image itemImage = null;
        TMP_Dropdown d = Kit.TmpDropdown(name, parent, item =>
        {
            itemImage = Kit.Image("Item Image", item.transform);
            // Without a swatch type the item keeps only its image. This is how the block shape and
            // break dropdowns are made.
            if (swatch == null) return;
            item.AddComponent(swatch);
            Kit.Image("Swatch", item.transform);
        });
        d.itemImage = itemImage;
        // The caption image is a child of the dropdown itself, not of the item.
        d.captionImage = Kit.Image("Caption Image", d.transform);
        return d;
    }

    /// <summary>A box or sphere with a renderer (and a box collider when asked).</summary>
    static GameObject TitleSolid(string name, Transform parent, Vector3 position, Vector3 scale, Material material, bool collider)
    {
        GameObject go = Kit.Go(name, parent, position, scale, typeof(MeshFilter), typeof(MeshRenderer));
        // A null material keeps the renderer's own; the title blocks are made this way.
        if (material != null) go.GetComponent<MeshRenderer>().sharedMaterial = material;
        // Only solids asked for a collider get a BoxCollider, even on a sphere: the floor and the
        // falling title blocks.
        if (collider) go.Add<BoxCollider>();
        return go;
    }
}
