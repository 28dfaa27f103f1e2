// Scene "block" (build index 1): a stage.
//
// The stage's options are Option's statics and Selected_BGM's lists, which Title sets (Title → Start → Condition or
// Adventure). Started directly in "block", those keep their defaults (0 rows and columns, no BGM lists), and the scripts
// cannot lay out a stage from them.
// Start order follows creation order: BlockInstance first (it sizes the stage that BlockNumber counts in its Start).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

static partial class Scenes
{
    static Material sharedBallMaterial;
    /// <summary>The ball's material asset: one object for every scene (Title's Option.Ball_Material colours it).</summary>
    internal static Material SharedBallMaterial => sharedBallMaterial ?? (sharedBallMaterial = Kit.Material("Ball", new Color(1f, 0.21f, 0.21f)));

    public static void Block()
    {
        // ---- cameras and lights ----
        GameObject cameraGo = Kit.Go("Main Camera").Tagged("MainCamera");
        cameraGo.transform.position = new Vector3(0, 25, -0.5f);
        cameraGo.transform.rotation = Quaternion.Euler(90, 0, 0);
        cameraGo.Add<Camera>();
        GameObject secondCamera = Kit.Go("Second Camera");
        secondCamera.transform.position = new Vector3(0, 18, -22);
        secondCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
        secondCamera.Add<Camera>();
        GameObject mainLight = Kit.Go("Directional Light");
        mainLight.transform.rotation = Quaternion.Euler(50, -30, 0);
        mainLight.Add<Light>();
        Light light1 = Kit.Go("Spot Light L").Add<Light>(l => { l.enabled = false; l.transform.position = new Vector3(-8, 10, -8); });
        Light light2 = Kit.Go("Spot Light R").Add<Light>(l => { l.enabled = false; l.transform.position = new Vector3(8, 10, -8); });
        GameObject cameraSelect = Kit.Go("CameraSelect");
        cameraSelect.Add<Camera_Select>().Set("Second_Camera", secondCamera).Set("light", new[] { light1, light2 }).Set("MainLight", mainLight)
            .Set("audio", cameraSelect.Audio(Kit.Clip("camera_switch")));

        // BlockInstance comes first so that it starts (and lays out the stage) before BlockNumber reads its size.
        BlockInstance instance = Kit.Go("BlockInstance").Add<BlockInstance>();

        // ---- field: floor, walls ----
        MeshRenderer floor = BlockSolid("Floor", null, new Vector3(0, -1.5f, -0.5f), new Vector3(20, 1, 19), Kit.Material("Floor", new Color(0.2f, 0.6f, 0.2f)), collider: false).GetComponent<MeshRenderer>();
        var bouncy = new PhysicMaterial { name = "Bounce", bounciness = 1, dynamicFriction = 0, staticFriction = 0, bounceCombine = PhysicMaterialCombine.Maximum };
        Material wallMat = Kit.Material("Wall", new Color(0.8f, 0.8f, 0.8f));
        foreach (var (tag, pos, size) in new[]
        {
            ("Rightwall", new Vector3(10.5f, 0, -0.5f), new Vector3(1, 2, 21)),
            ("Leftwall", new Vector3(-10.5f, 0, -0.5f), new Vector3(1, 2, 21)),
            ("Topwall", new Vector3(0, 0, 9.5f), new Vector3(22, 2, 1)),
            ("Bottomwall", new Vector3(0, 0, -10.5f), new Vector3(22, 2, 1)),
        })
        {
            GameObject wall = BlockSolid(tag, null, pos, size, wallMat).Tagged(tag);
            if (tag == "Rightwall" || tag == "Leftwall") wall.Add<WallSound>().Sound = wall.Audio(Kit.Clip("wall_hit"));
        }

        BlockScenePrefabs prefabs = blockPrefabs ?? (blockPrefabs = BuildBlockPrefabs());

        // ---- UI canvases (order: HUD 0 < gaze trace 1 < heat-map images 5 < buttons, heat-map toggles, next game and sound settings 10 < pause 30;
        // the player's pointer treats any open canvas of a higher order as covering the lower ones) ----
        Canvas hud = Kit.Canvas("HUD");
        Canvas traceCanvas = Kit.Canvas("GazeTraceCanvas", null, 1);
        Canvas buttons = Kit.Canvas("Buttons", null, 10);

        // ---- sound ----
        AudioSource bgm = Kit.Go("SetBGM").Audio();
        bgm.loop = true;
        bgm.gameObject.Add<SetBGM>();
        Kit.Go("SEaudio").Add<SEaudio>().Set("audio", new[] { Kit.Audio("Explosion", null, Kit.Clip("se_explosion")), Kit.Audio("Split", null, Kit.Clip("se_split")) });

        // ---- ball ----
        var countDownText = Kit.Text("CountDown", hud.transform, "R  E  A  D  Y  ?");
        CountDown countDown = countDownText.gameObject.Add<CountDown>();
        countDown.Sound = countDownText.gameObject.Audio(Kit.Clip("countdown", 4.5f));

        GameObject nextGameCanvas = Kit.Canvas("NextGameCanvas", null, 10).gameObject;
        Kit.Text("Text", nextGameCanvas.transform, "N E X T   G A M E");
        nextGameCanvas.SetActive(false);
        GameObject drop = Kit.Text("Drop", hud.transform, "D R O P").gameObject.Inactive();

        GameObject ballGo = Kit.Go("Ball").Tagged("ball");
        ballGo.transform.position = new Vector3(0, 0, -2);
        ballGo.Add<MeshFilter>();
        ballGo.Add<MeshRenderer>().sharedMaterials = new[] { SharedBallMaterial, Kit.Material("BallShine", new Color(1, 1, 1, 0.3f)) };
        ballGo.Add<Rigidbody>(r => { r.useGravity = false; r.freezeRotation = true; r.drag = 0; });
        ballGo.Add<SphereCollider>().sharedMaterial = bouncy;
        TrailRenderer trail = ballGo.Add<TrailRenderer>(t => t.sharedMaterials = new[] { Kit.Material("Trail") });
        GameObject fire = Kit.Go("FireEffect", ballGo.transform, typeof(ParticleSystem));
        fire.Add<FireEffects>().Ball = ballGo;
        fire.SetActive(false);
        // SecretSpeed hides its own object in Start before it looks up its child Text.
        GameObject secretSpeed = Kit.Ui("SecretSpeed", hud.transform);
        Kit.Text("Text", secretSpeed.transform);
        ball theBall = ballGo.Add<ball>();
        theBall.explosionPrefab = prefabs.blockExplosion;
        theBall.levelMask = 1;
        theBall.Starttime = countDown;
        theBall.Sound2 = Kit.Clip("ball_sound");
        theBall.blockbomb = ballGo.Audio(Kit.Clip("block_bomb"));
        theBall.Drop = drop;
        theBall.Set("speed", 3.5f);
        theBall.Bgm = bgm;
        theBall.NextGameCanvas = nextGameCanvas;
        theBall.seclet = secretSpeed;
        theBall.outParticle = prefabs.outParticle;
        theBall.raiseAudio = ballGo.Audio(Kit.Clip("raise"));
        theBall.explosionParticle = prefabs.wallParticle;
        theBall.RacketParticle = prefabs.racketParticle;
        theBall.materials = new[] { SharedBallMaterial, Kit.Material("BallFire", new Color(1f, 0.5f, 0f)) };
        theBall.RapidSound = ballGo.Audio(Kit.Clip("rapid"));
        theBall.FireEffect = fire;
        theBall.Trail = trail;

        // ---- racket ----
        GameObject racketGo = BlockSolid("Racket", null, new Vector3(0, 0, -9), new Vector3(9, 1, 0.5f), Kit.Material("Racket", new Color(0.3f, 0.5f, 1f))).Tagged("Racket");
        racketGo.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        Racket racket = racketGo.Add<Racket>();
        racket.Sound4 = Kit.Clip("racket_sound");
        racket.wallhit = racketGo.Audio(Kit.Clip("racket_hit"));
        racket.PianoSE = Kit.Clips("piano_C", "piano_D", "piano_E", "piano_F", "piano_G", "piano_A", "piano_B", "piano_C2");
        racket.SEBolume = Kit.Audio("PianoSE", racketGo.transform, Kit.Clip("switch"));
        Kit.Go("phigic").Add<phigic>(p => { p.ball = ballGo; p.Racket = racketGo; });

        // ---- stage build ----
        instance.blocks = prefabs.blocks;
        instance.four_cut_blocks = prefabs.fourCutCube;
        instance.four_cut_sphere = prefabs.fourCutSphere;
        instance.Set("Scale", 6).Set("Space", 0.5f).Set("space_z", 1.5f).Set("Scale_R", 1f).Set("WhichBlockUse_flag", 0)
            .Set("Object", prefabs.adventure).Set("cutBlock_Mats", new[] { Kit.Material("CutBlock_Wood", new Color(0.8f, 0.6f, 0.4f)), Kit.Material("CutBlock_Stone", new Color(0.6f, 0.6f, 0.65f)), Kit.Material("CutBlock_Brick", new Color(0.75f, 0.3f, 0.25f)) })
            .Set("floor_mat", floor);

        // ---- gaze: recording and heat-map views, trace ----
        GameObject ViewCanvas(string name, int order)
        {
            GameObject go = Kit.Canvas(name, null, order).gameObject;
            go.Add<Image>(i => i.color = new Color(1, 1, 1, 0.8f));
            go.SetActive(false);
            return go;
        }
        GameObject hmCanvas = ViewCanvas("HeatMapCanvas", 5), lineCanvas = ViewCanvas("LineMapCanvas", 5);
        GameObject otherCanvas = Kit.Canvas("GazeViewCanvas", null, 10).gameObject;
        GazeView gazeView = Kit.Go("GazeView").Add<GazeView>();
        Toggle hmToggle = Kit.Toggle("HeatMapToggle", otherCanvas.transform, true, _ => gazeView.ToggleMethod("heat"), "Heat map");
        Toggle lineToggle = Kit.Toggle("LineToggle", otherCanvas.transform, true, _ => gazeView.ToggleMethod("line"), "Gaze line");
        otherCanvas.SetActive(false);
        gazeView.Set("hm_canvas", hmCanvas).Set("line_canvas", lineCanvas).Set("other_canvas_obj", otherCanvas)
            .Set("hm_toggle", hmToggle).Set("line_toggle", lineToggle);
        gazeView.camera = cameraGo.GetComponent<Camera>();

        Toggle traceToggle = Kit.Toggle("GazeTrace", buttons.transform, false, null, "Gaze trace");
        GameObject traceCover = Kit.Image("GazeTraceCover", buttons.transform, null, new Color(0, 0, 0, 0.6f)).gameObject;
        Kit.Go("GazeLinkLine").Add<GazeLinkLine_Create>()
            .Set("gazeLinkLineCanvas_Transform", traceCanvas.transform).Set("gazeLinkLine_Obj", prefabs.traceLine).Set("gazePointer_Obj", prefabs.pointer)
            .Set("gazeTrace_Toggle", traceToggle).Set("gazeTraceValueChangeCover_Obj", traceCover);
        GameObject gazePoint = Kit.Go("GazePoint");
        gazePoint.Add<SpriteRenderer>().sprite = Kit.Sprite("gaze_point");
        gazePoint.Add<GazePointObjControler>().Set("controlTarget_Obj", gazePoint);

        // ---- BlockNumber and the HUD ----
        GameObject blockNumberGo = Kit.Ui("BlockNumber", hud.transform);
        Text blocksText = Kit.Text("Text", blockNumberGo.transform, " Blocks : 0 / 0");
        blockNumberGo.Audio(Kit.Clip("key_select"));
        BlockNumber blockNumber = blockNumberGo.Add<BlockNumber>();
        Text racketHit = Kit.Text("RacketHit", hud.transform, " RacketHit :0");

        Button nextButton = Kit.Button("Next", buttons.transform, blockNumber.NextGame, "Next");
        nextButton.gameObject.SetActive(false);
        Button clearButton = Kit.Button("Clear", buttons.transform, blockNumber.GoclearScene, "Clear");
        clearButton.gameObject.SetActive(false);

        Canvas pause = Kit.Canvas("PauseCanvas", null, 30);
        Kit.Text("Text", pause.transform, "P A U S E");
        Kit.Button("Exit", pause.transform, blockNumber.Exit_Button, "Exit");
        Kit.Button("Return", pause.transform, blockNumber.Try_ReturnAction, "Return");
        pause.enabled = false;

        // Sound settings (as on Title); open/close go through BlockNumber. AudioSetting_Canvas binds its volume
        // panels in Start with GetComponentsInChildren (active objects only), so the panels stay active outside
        // base_panel (the backdrop with the close button that opens and closes).
        AudioSetting_Canvas audioSetting = Kit.Go("AudioSetting").Add<AudioSetting_Canvas>();
        GameObject basePanel = Kit.Image("AudioSettingPanel", buttons.transform, null, new Color(0, 0, 0, 0.7f)).gameObject;
        Kit.Text("Title", basePanel.transform, "Sound");
        GameObject VolumePanel(string name, int n)
        {
            GameObject panel = Kit.Ui(name, buttons.transform);
            panel.Add<Image>();
            Kit.Image("Icon", panel.transform);
            Kit.Tmp("Label", panel.transform, name);
            Kit.Tmp("Value", panel.transform, "80");
            Kit.Slider("Slider", panel.transform, 0, 100, 80, true, _ => audioSetting.ValueChange(n));
            Kit.Button("Up", panel.transform, () => audioSetting.ValueUp_Button(n), "+");
            Kit.Button("Down", panel.transform, () => audioSetting.ValueDown_Button(n), "-");
            Kit.Button("Mute", panel.transform, () => audioSetting.MuteButton(n), "Mute");
            return panel;
        }
        GameObject bgmPanel = VolumePanel("BGM", 0), sePanel = VolumePanel("SE", 1);
        GameObject closeButton = Kit.Button("Close", basePanel.transform, blockNumber.AudioSetting_CloseButton, "Close").gameObject;
        closeButton.SetActive(false);
        basePanel.SetActive(false);
        GameObject openButton = Kit.Button("AudioSettingButton", buttons.transform, blockNumber.AudioSetting_OpenButon, "Sound").gameObject;
        audioSetting.Set("backbutton", closeButton).Set("audiosettingbutton", openButton).Set("base_panel", basePanel)
            .Set("volume_panels", new[] { bgmPanel, sePanel }).Set("aud_mixer", new AudioMixer("BGM", "SE") { name = "Mixer" })
            .Set("vol_images", Kit.Sprites("volume_0", "volume_1", "volume_2", "volume_3")).Set("mix_name", new[] { "BGM", "SE" });

        Button muteButton = Kit.Button("MuteButton", buttons.transform);
        Kit.Go("Mute").Add<BGM_SE_MuteManagement>().Set("selectSE", Kit.Audio("MuteSE", null, Kit.Clip("select")))
            .Set("muteState_Button", muteButton).Set("muteState_Sprite", Kit.Sprites("mute_none", "mute_bgm", "mute_se", "mute_both"));

        blockNumber.Q = theBall;
        blockNumber.L = instance;
        blockNumber.C = instance;
        blockNumber.H = theBall;
        blockNumber.NextGameCanvas = nextGameCanvas;
        blockNumber.ball = ballGo;
        blockNumber.ClearButtm = clearButton.gameObject;
        blockNumber.BGM = bgm;
        blockNumber.Set("nextgame_button", nextButton.gameObject).Set("Rackethit_text", racketHit).Set("balls", theBall)
            .Set("PauseCanvas", pause).Set("audiosetting_canvas", basePanel).Set("GV", gazeView);

        // HUD texts (each script reads the Text in its children).
        Text HudText(string name, MonoBehaviour script, string text) => Kit.Text("Text", script.transform, text);
        T Hud<T>(string name) where T : MonoBehaviour => Kit.Ui(name, hud.transform).Add<T>();
        Text scoreText = HudText("Score", Hud<Score>("Score"), "Score : 0");
        Text totalText = HudText("TotalScore", Hud<TotalScore>("TotalScore"), " TotalScore : 0");
        Text stageText = HudText("Stage", Hud<Stage>("Stage"), " Stage : 1");
        Speed speed = Hud<Speed>("Speed");
        speed.seclet = theBall;
        Text speedText = HudText("Speed", speed, " Speed : 1 ");
        Text levelText = HudText("SpeedLevel", Hud<SpeedLevel>("SpeedLevel"), " Speed : 1");
        NextSpeed nextSpeed = Hud<NextSpeed>("NextSpeed");
        nextSpeed.Set("a", 1).pin = nextSpeed.gameObject.Audio(Kit.Clip("pin"));
        HudText("NextSpeed", nextSpeed, "Speed + 1");
        secretSpeed.Add<SecretSpeed>().seclet = theBall;
        TimeCount2 timeCount = Hud<TimeCount2>("TimeCount2");
        timeCount.Starttime = countDown;
        timeCount.Add = theBall;
        Text timeText = HudText("Time", timeCount, "Time 00:00");

        GameObject lives = Kit.Ui("BallHP", hud.transform);
        BallHP ballHp = lives.Add<BallHP>();
        ballHp.explosionParticle = prefabs.lifeExplosion;
        ballHp.H = theBall;
        ballHp.hp = Enumerable.Range(1, 3).Select(i => Kit.Image("Life" + i, lives.transform, Kit.Sprite("life")).gameObject).ToArray();
        ballHp.Bomb = lives.Audio(Kit.Clip("bomb"));
        ballHp.DropPiano = Kit.Audio("DropPiano", lives.transform, Kit.Clip("drop_piano"));
        ballHp.RaiseEffect = prefabs.raiseEffect;
        ballHp.RaiseSe = Kit.Audio("RaiseSE", lives.transform, Kit.Clip("raise_se"));
        GameObject hpPanel = Kit.Ui("HpPanel", hud.transform);
        hpPanel.Add<HpPanel_UI>(h => { h.H = theBall; h.Hppanels_UI = (RectTransform)Kit.Image("HpPanels", hpPanel.transform, Kit.Sprite("hp_panel")).transform; });

        GameObject guide = Kit.Image("Guide", hud.transform, Kit.Sprite("control_guide")).gameObject;
        guide.Add<Guide>();
        guide.Add<GideManager>();
        Kit.Image("Heat", hud.transform, Kit.Sprite("heat_mark")).gameObject.Add<Heat>();
        GameObject rapid = Kit.Image("Rapid", hud.transform, Kit.Sprite("power_mode")).gameObject;
        rapid.Add<Rapid>();
        rapid.Add<RapidSystem>();

        GameObject futureBall = BlockSolid("FutureBall", null, new Vector3(0, 2, -2), Vector3.one * 0.5f, Kit.Material("FutureBall", new Color(1, 1, 0, 0.5f)), collider: false);
        futureBall.Add<FutureBallPosition>(f => { f.ball = ballGo; f.S = theBall; });
        BlockSolid("Direction", null, new Vector3(0, 1, -2), new Vector3(0.3f, 0.1f, 1.5f), Kit.Material("Arrow", Color.yellow), collider: false)
            .Add<Direction>(d => { d.ball = ballGo; d.FutureBall = futureBall; });

        Kit.Go("Text_Control").Add<Text_Control>().Set("text_", new[] { scoreText, totalText, stageText, speedText, levelText, timeText, blocksText, racketHit });

        // ---- ball plot ----
        GameObject plot = BlockSolid("Plot", null, new Vector3(0, 5, 0), new Vector3(10, 0.1f, 10), null, collider: false);
        var plotMat = new Material(Shader.Find("Unlit/Texture")) { name = "BallPlot", mainTexture = new Texture2D(200, 200) { name = "BallPlot_tex" } };
        plot.GetComponent<MeshRenderer>().sharedMaterials = new[] { plotMat };
        plot.Add<PlotDrow>();
        plot.SetActive(false);
        Kit.Go("BallPlot").Add<BallPlot>(b => { b.ball = ballGo; b.Plotstart = plot; });
    }

    /// <summary>The stage's prefabs (assets: made once, kept out of every scene, shared by every load of the scene).</summary>
    sealed class BlockScenePrefabs
    {
        internal GameObject[] blocks, adventure;
        internal GameObject fourCutCube, fourCutSphere, blockExplosion, wallParticle, outParticle, racketParticle, lifeExplosion, raiseEffect, traceLine, pointer;
    }
    static BlockScenePrefabs blockPrefabs;

    static BlockScenePrefabs BuildBlockPrefabs()
    {
        GameObject Particle(string name) => Kit.Prefab(Kit.Go(name, null, typeof(ParticleSystem)));
        GameObject blockExplosion = Particle("BlockExplosion"), kirakira = Particle("Kirakira"), wallParticle = Particle("WallHitParticle"),
            outParticle = Particle("OutParticle"), racketParticle = Particle("RacketHitParticle"), lifeExplosion = Particle("LifeExplosion"),
            raiseEffect = Particle("RaiseEffect");

        Material blockMat = Kit.Material("Block", new Color(0.9f, 0.5f, 0.2f));
        GameObject prism = Kit.Prefab(BlockSolid("Prism", null, Vector3.zero, Vector3.one, blockMat, collider: false));
        prism.Add<Rigidbody>();
        prism.Add<prism_>().Set("material", blockMat);
        GameObject collapse = Kit.Prefab(BlockSolid("CollapseBlock", null, Vector3.zero, Vector3.one, blockMat, collider: false));
        collapse.Add<Rigidbody>();

        GameObject cube = Kit.Prefab(BlockSolid("Cube", null, Vector3.zero, Vector3.one, blockMat).Tagged("Block"));
        BreakingBlock(cube);
        GameObject sphere = Kit.Prefab(BlockSolid("Sphere", null, Vector3.zero, Vector3.one, blockMat, collider: false).Tagged("Block"));
        sphere.Add<SphereCollider>();
        BreakingBlock(sphere);
        var blocks = new GameObject[7];
        blocks[0] = cube;
        for (int i = 1; i <= 4; i++)
        {
            // The present models are 1/250 of a unit (mesh and collider); BlockInstance scales the prefab ×250.
            GameObject present = Kit.Prefab(BlockSolid("Present" + i, null, Vector3.zero, Vector3.one * 250, Kit.Material("Present" + i, new[] { Color.red, Color.yellow, Color.cyan, Color.magenta }[i - 1]), collider: false).Tagged("present"));
            present.Add<BoxCollider>().size = Vector3.one / 250;
            present.Add<Present>().kirakiraParticle = kirakira;
            blocks[i] = present;
        }
        blocks[6] = sphere;

        GameObject FourCut(string name, bool isSphere)
        {
            GameObject root = Kit.Prefab(BlockSolid(name, null, Vector3.zero, Vector3.one, blockMat, collider: false).Tagged("Block"));
            if (isSphere) root.Add<SphereCollider>(); else root.Add<BoxCollider>();
            root.Add<Animation>();
            root.Add<FourCut_Block>().Set("blocks", BlockPieces(root.transform, blockMat)).Set("anim", root.GetComponent<Animation>())
                .Set("audio_", root.Audio(Kit.Clip("fourcut_break"))).Set("num", isSphere ? 1 : 0);
            return root;
        }
        GameObject fourCutCube = FourCut("FourCutCube", false), fourCutSphere = FourCut("FourCutSphere", true);

        // Adventure objects: blocks laid out flat on the field (the ball moves in the y = 0 plane).
        var adventure = new[] { ("Chair", 15), ("Wood", 23), ("Chair & Wood", 38), ("Pond", 65), ("SandCastle", 307) }.Select((a, n) =>
        {
            GameObject root = Kit.Prefab(Kit.Go(a.Item1));
            int columns = Mathf.CeilToInt(Mathf.Sqrt(a.Item2 * 2.2f)), rows = Mathf.CeilToInt(a.Item2 / (float)columns);
            float width = 18f / columns, depth = Mathf.Min(1f, 7.5f / rows);
            Material mat = Kit.Material(a.Item1, new Color(0.9f - n * 0.1f, 0.6f, 0.3f + n * 0.1f));
            for (int k = 0; k < a.Item2; k++)
            {
                var pos = new Vector3(-9 + width * (k % columns + 0.5f), 0, 8.2f - depth * (k / columns + 0.5f));
                var scale = new Vector3(width * 0.9f, 1, depth * 0.9f);
                if (n == 4 && k == a.Item2 - 1)
                {
                    // One piece of the castle splits in four (Anim_FourCutBlock).
                    GameObject anim = BlockSolid("AnimFourCut", root.transform, pos, scale, mat).Tagged("Block");
                    anim.Add<Anim_FourCutBlock>().Set("blocks", BlockPieces(anim.transform, mat)).Set("audio_", anim.Audio(Kit.Clip("fourcut_break")));
                    anim.GetComponent<MeshRenderer>().enabled = false;
                    foreach (Transform p in anim.transform) p.GetComponent<MeshRenderer>().enabled = true;
                    continue;
                }
                BreakingBlock(BlockSolid("Block" + k, root.transform, pos, scale, mat).Tagged("Block"));
            }
            return root;
        }).ToArray();

        void BreakingBlock(GameObject go) => go.Add<Block>().Set("prism", prism).Set("collopse_block", collapse).explosionParticle = blockExplosion;

        GameObject futureRacket = Kit.Prefab(BlockSolid("FutureRacket", null, new Vector3(0, 0, -9), new Vector3(9, 1, 0.5f), Kit.Material("FutureRacket", new Color(1, 1, 1, 0.4f)), collider: false));
        Resources.Register("FutureRacket", futureRacket);

        GameObject traceLine = Kit.Prefab(Kit.Image("GazeLine", null, null, Color.red).gameObject);
        GameObject pointer = Kit.Prefab(Kit.Go("GazePointer"));
        pointer.Add<SpriteRenderer>().sprite = Kit.Sprite("gaze_pointer");
        return new BlockScenePrefabs
        {
            blocks = blocks, adventure = adventure, fourCutCube = fourCutCube, fourCutSphere = fourCutSphere,
            blockExplosion = blockExplosion, wallParticle = wallParticle, outParticle = outParticle, racketParticle = racketParticle,
            lifeExplosion = lifeExplosion, raiseEffect = raiseEffect, traceLine = traceLine, pointer = pointer,
        };
    }

    /// <summary>A box-shaped mesh object (filter, renderer, optionally a box collider).</summary>
    static GameObject BlockSolid(string name, Transform parent, Vector3 position, Vector3 scale, Material material, bool collider = true)
    {
        GameObject go = Kit.Go(name, parent, position, scale, typeof(MeshFilter), typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().sharedMaterials = material != null ? new[] { material } : new Material[0];
        if (collider) go.Add<BoxCollider>();
        return go;
    }

    /// <summary>Four hidden quarter pieces of a block (MeshRenderer off, Rigidbody without gravity, MeshCollider off).</summary>
    static GameObject[] BlockPieces(Transform parent, Material material)
    {
        var pieces = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject piece = BlockSolid("Piece" + i, parent, new Vector3(i % 2 == 0 ? -0.25f : 0.25f, 0, i < 2 ? 0.25f : -0.25f), new Vector3(0.5f, 1, 0.5f), material, collider: false);
            piece.GetComponent<MeshRenderer>().enabled = false;
            piece.Add<Rigidbody>().useGravity = false;
            piece.Add<MeshCollider>().enabled = false;
            pieces[i] = piece;
        }
        return pieces;
    }
}
