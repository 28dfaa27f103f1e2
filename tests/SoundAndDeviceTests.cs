/*
 * Drives the player from the Title or Showcase scene and splits its output with Shows, so that
 * s[i] is the output of the i-th show. The checks cover what each show printed, lines in
 * Player.log, the files under SaveData, YOUR_RECORD and YOUR_RESOURCES, and an empty error stream.
 * Several tests play the same folder a second time to prove that settings persist across runs. Two
 * tests do not go through the player's scripts: one advances frames in-process through
 * UnityEngine.Host, and the other serves as a local HTTP proxy and counts the requests the player
 * sends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static PlayerRun;

/// <summary>Sound settings, mute cycle, BGM choice, screenshot, vibration device, access log and the Showcase
/// scene (the TMP validators are in ValidatorTests).</summary>
public class SoundAndDeviceTests
{
    /// <summary>
    /// Reads the first number after "rotation (" in each show, parsed with the invariant culture so
    /// that the decimal point is read the same way on every machine.
    /// </summary>
    static float[] RotationX(IEnumerable<string> shows) =>
        shows.Select(s => float.Parse(Regex.Match(s, @"rotation \(([-\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

    [Fact]
    public void VolumeButtonsSliderAndMuteChangeTextIconAndMixerAndStayForTheNextRun()
    {
        using (var run = new PlayerRun())
        {
            // The first show is a plain show after AudioBack, which checks that the audio panel
            // starts closed.
            string[] s = Shows(run.Play(Accept + "click AudioBack\nshow\nclick AudioSettingButton\nclick BGMUp\nshow BGM\n"
                + "click BGMDown\nclick BGMDown\nclick BGMDown\nset SESlider 30\nshow AudioPanel\nclick SEMute\nshow SE\n", "Title"));
            Assert.Contains("AudioSettingButton", s[0]);
            Assert.DoesNotContain("AudioPanel", s[0]);
            Assert.Contains("BGMIcon image(Volume3", s[1]);
            Assert.Contains("BGMValue \"90\"", s[1]);
            // BGM reads 90 after one Up, and three Downs bring it to 60, so each step is 10; an SE
            // level of 30 selects the Volume1 icon.
            Has(s[2], "BGMIcon image(Volume2", "BGMValue \"60\"", "SEIcon image(Volume1", "SEValue \"30\"");
            Assert.Contains("SEIcon image(Volume0", s[3]);
            Assert.Contains("SEValue \"0\"", s[3]);
            Assert.Matches(@"set_value0\.3\r?\nset_Float:True", run.Log);  // the mixer takes v/100 (as dB: sqrt*80-80)
            Assert.Equal("", run.Errors);

            // Next run: the levels are loaded, SE still muted; unmuting restores its saved 30.
            s = Shows(run.Play(Accept + "show AudioPanel\nclick SEMute\nshow SE\n", "Title"));
            // On the second run BGM loads its saved 60 and SE stays muted at 0, while its level of
            // 30 is kept for unmuting.
            Assert.Contains("BGMValue \"60\"", s[0]);
            Assert.Contains("SEValue \"0\"", s[0]);
            Assert.Contains("SEValue \"30\"", s[1]);
            Assert.Contains("SEIcon image(Volume1", s[1]);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void MuteButtonCyclesTheMutesOnTitleAndBCarriesOnInPlay()
    {
        using (var run = new PlayerRun())
        {
            string step = "click MuteButton\nwait 0.1\nshow TitleCanvas\n";
            // Each step clicks the mute button once; a fifth click before Start leaves the cycle
            // at "BGM muted" for the game.
            string[] s = Shows(run.Play(Accept + step + step + step + step + "click MuteButton\nclick Start\nclick Condition\nwait 1\n"
                + "show MuteButton\nkey B\nwait 0.1\nshow MuteButton\n", "Title"));
            string[][] expected =
            {
                new[] { "MuteButton image(Mute_BGM", "BGMSlider slider=0", "SESlider slider=80" },
                new[] { "MuteButton image(Mute_SE", "BGMSlider slider=80", "SESlider slider=0" },
                new[] { "MuteButton image(Mute_Both", "BGMSlider slider=0", "SESlider slider=0" },
                new[] { "MuteButton image(Mute_None", "BGMSlider slider=80", "SESlider slider=80" },
            };
            // The cycle runs BGM, SE, both, none, and every unmuted slider reads 80.
            for (int i = 0; i < 4; i++) Has(s[i], expected[i]);

            // In play the state (BGM muted) carries over, and B steps the saved profiles and the mixer to "SE muted".
            Assert.Contains("MuteButton image(mute_bgm", s[4]);
            Assert.Contains("MuteButton image(mute_se", s[5]);
            // The log must show the mixer set to 0.8 and then to 0 as B switches which channel is
            // muted.
            Assert.Matches(@"set_value0\.8\r?\nset_Float:True\r?\nset_value0\r?\nset_Float:True\r?\nnum_static::2", run.Log);
            Assert.Contains("mixer_mute>k__BackingField=False", run.Read("SaveData/AUDIO_PROFILE_BGM.txt"));
            Assert.Contains("mixer_mute>k__BackingField=True", run.Read("SaveData/AUDIO_PROFILE_SE.txt"));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void ChosenBgmIsSavedPreviewedAndPlayedInItsModeAndAnUnreadableTrackLogsAudioNull()
    {
        using (var run = new PlayerRun())
        {
            // The broken file sits between the other tracks, so dropdown row 1 is Broken and row 2
            // is Silence.
            File.WriteAllText(run.PathOf("YOUR_RESOURCES/BGM/Broken.wav"), "not a wave file");  // rows: Defalt_BGM, Broken, Silence
            // Dropdown #1 is set to Silence; the Title keeps its own track and only the game uses
            // the choice.
            string[] s = Shows(run.Play(Accept + "set BGMDropdown#1 2\nwait 0.1\nshow BGMSelect\nclick BGMClose\nshow TitleBGM\n"
                + "click Start\nclick Condition\nwait 5\nshow SetBGM\n", "Title"));
            Assert.Contains("BGMSelect ♪Silence", s[0]);
            Assert.Contains("TitleBGM ♪Title_BGM", s[1]);
            Assert.Contains("SetBGM ♪Silence", s[2]);
            Assert.DoesNotContain("Audio_null", run.Log);
            Assert.Equal("", run.Errors);

            s = Shows(run.Play(Accept + "show BGMList\nset BGMDropdown#2 1\nclick BGMClose\nclick Start\nclick Adventure\nwait 1\n", "Title"));
            Assert.Matches("BGMDropdown[^\n]*dropdown=2 \"Silence\"", s[0]);  // Condition's choice, from the last run
            // Choosing row 1, Broken, for the Adventure game is what makes the player log
            // Audio_null.
            Assert.Contains("Audio_null", run.Log);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void CWritesAScreenshotAndFlashesTheShutterAndTheTitlesSecondCaptureRemovesItself()
    {
        using (var run = new PlayerRun())
        {
            // C is pressed on the Title; after a game the two Escapes bring the player back to the
            // Title, where the capture object is counted.
            string[] s = Shows(run.Play(Accept + "key C\nwait 0.1\nshow Capture\nwait 0.3\nshow Capture\n"
                + "click Start\nclick Condition\nwait 1\nkey Escape\nkey Escape\nwait 1\nshow\n", "Title"));
            Assert.Contains("Capture ♪camera_shutter", s[0]);
            Assert.Contains("Shutter image(", s[0]);
            Assert.DoesNotContain("Shutter image(", s[1]);
            Assert.StartsWith("[Title]", s[2]);
            // Exactly one Capture line at the start of a line proves that returning to the Title
            // does not leave a second capture object.
            Assert.Single(Regex.Matches(s[2], @"(?m)^Capture\b"));
            // The single screenshot is named with 14 digits.
            Assert.Matches(@"^\d{14}\.png$", Path.GetFileName(Directory.GetFiles(run.PathOf("YOUR_RECORD/ScreenShot")).Single()));
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void VibrationTimeAndRelayAreSavedAndSpaceLogsTheSendErrorWithoutADevice()
    {
        using (var run = new PlayerRun())
        {
            // Plus twice and Minus once must end at 300ms; Space then tries to send with no device
            // attached.
            string[] s = Shows(run.Play(Accept + "show\nclick VibeTimePlus\nclick VibeTimePlus\nclick VibeTimeMinus\nclick RelayToggle\n"
                + "key Space\nshow VibemanPanel\n", "Title"));
            Assert.Contains("VibemanState(Clone) [DontDestroyOnLoad]", s[0]);
            string[] ports = SerialPort.GetPortNames();
            if (ports.Length > 0)
                Assert.Matches("COMDropdown[^\n]*dropdown=\\d+ \"(" + string.Join("|", ports.Select(Regex.Escape)) + ")\"", s[0]);
            Has(s[1], "VibeTime \"300ms\"", "RelayToggle toggle=on", "VibeRaycast image(");
            // With no port open, sending throws a NullReferenceException, and the player writes it
            // to its log rather than to standard error.
            Assert.Matches(@"ErrorSystem.NullReferenceException[^\n]*\r?\n\s+at VibemanState.Write_Messeage", run.Log);
            Assert.Matches(@"error:System.NullReferenceException[^\n]*\r?\n\s+at VibemanState.SelialPort_Close", run.Log);  // on quit
            Assert.Equal("", run.Errors);

            s = Shows(run.Play(Accept + "show VibemanPanel\n", "Title"));
            // The second run reloads the vibration time and the relay setting.
            Assert.Contains("VibeTime \"300ms\"", s[0]);
            Assert.Contains("RelayToggle toggle=on", s[0]);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void WithoutADeviceTheSearchEndsAtNoneAndFSearchesAgain()
    {
        using (var run = new PlayerRun())
        {
            // The real-time sleeps grow with the number of ports: with 2 ports each sleep lasts 2
            // * 2 + 1 = 5 s, and with none it lasts 1 s.
            int ports = SerialPort.GetPortNames().Length, seconds = 2 * ports + 1;
            string[] s = Shows(run.Play(Accept + $"sleep {seconds}\nwait 0.1\nshow VibemanPanel\nkey F\nwait 0.1\nshow VibemanPanel\nshow Spinner\nsleep {seconds}\nwait 0.1\nshow VibemanPanel\n"
                + $"key F\nwait 0.1\nkey F\nwait 0.1\nsleep {seconds}\nwait 0.1\nsleep {seconds}\nwait 0.1\nshow VibemanPanel\n", "Title"));
            Assert.Contains("VibeVersion \"None\"", s[0]);
            // With no ports, seconds is 1 and the mid-search checks are skipped, because the
            // search already ends at None.
            if (seconds > 1) Assert.DoesNotContain("VibeVersion \"None\"", s[1]);   // still searching the ports
            if (seconds > 1) Assert.Contains("Spinner image(", s[2]);                  // with the spinner shown again
            Assert.Contains("VibeVersion \"None\"", s[3]);
            // F again mid-search: the cancelled search ends its port before the new one counts the ports (logged index: the last port).
            Assert.Contains("VibeVersion \"None\"", s[4]);
            // Every logged index must equal ports - 1, which is -1 on a machine without ports;
            // that is why the pattern allows a minus sign.
            Assert.All(Regex.Matches(run.Log, @"(?m)^number (-?\d+)").Cast<Match>(), m => Assert.Equal(ports - 1 + "", m.Groups[1].Value));
            Assert.Equal("", run.Errors);
        }
    }

    // Nothing in the Showcase rescales the parent, so the test does that part itself.
    [Fact]
    public void LossyscaleKeepsItsWorldSizeWhenItsParentScales()
    {
        var parent = new UnityEngine.GameObject("ScaledParent");
        parent.transform.localScale = new UnityEngine.Vector3(2, 2, 2);
        var child = new UnityEngine.GameObject("KeepSize");
        // SetParent with false keeps the child's local scale, so its world scale starts at the
        // parent's 2.
        child.transform.SetParent(parent.transform, false);
        child.AddComponent<lossyscale>();
        UnityEngine.Host.Frame();
        parent.transform.localScale = new UnityEngine.Vector3(4, 1, 8);
        UnityEngine.Host.Frame();
        // After the parent changes to (4, 1, 8) and a frame runs, the component has restored the
        // child's world scale to 2 on every axis.
        Assert.Equal("(2.0, 2.0, 2.0)", child.transform.lossyScale.ToString());
        UnityEngine.Object.Destroy(parent);
        // Destroying the parent and running one more frame clears the objects from the in-process
        // scene.
        UnityEngine.Host.Frame();
    }

    [Fact]
    public void AccessLogIsPostedOnceAtStartAndNotRetried()
    {
        // A proxy on this machine stands in for the network: it records each request's first line and answers 502.
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system choose a free loopback port, which is later read from
        // LocalEndpoint.
        proxy.Start();
        var requests = new List<string>();
        // Runs the proxy on a background task; the list is locked because the assertion at the end
        // reads it from the test thread.
        Task.Run(() =>
        {
            try
            {
                while (true)
                    using (TcpClient client = proxy.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    {
                        lock (requests) requests.Add(reader.ReadLine());
                        // Reads the remaining header lines until the blank line before answering.
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        // Every request gets a 502 with no body and a closed connection, so the
                        // player's post fails.
                        byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        client.GetStream().Write(answer, 0, answer.Length);
                    }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { }
        });
        string[] names = { "http_proxy", "no_proxy", "NO_PROXY" };
        // Saves the three variables so that finally can restore them for the other tests in this
        // process.
        string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
        try
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
            // Clearing both spellings of no_proxy ensures that no host bypasses the proxy that the
            // started player inherits.
            Environment.SetEnvironmentVariable("no_proxy", null);
            Environment.SetEnvironmentVariable("NO_PROXY", null);
            using (var run = new PlayerRun())
            {
                // Three seconds on the Title give the player time to post and, if it retried, to
                // post again.
                string shown = run.Play("wait 3\nshow\n");
                Assert.StartsWith("[Title]", shown);
                Assert.Equal("", run.Errors);
            }
        }
        finally
        {
            for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], saved[i]);
            proxy.Stop();
        }
        // Exactly one tunnel request proves that the failed post was sent once and was not
        // retried.
        lock (requests) Assert.Equal(new[] { "CONNECT access-log.example:443 HTTP/1.1" }, requests);
    }

    [Fact]
    public void ShowcaseMovesSpinsWandersAndItsButtonsOpenTheUrlAndToggleFullScreen()
    {
        using (var run = new PlayerRun())
        {
            // Pieces in order: the movement object, the wheel four times, Plane, Main Camera, the
            // cube twice, then the title text after each full-screen toggle.
            string[] s = Shows(run.Play("wait 0.5\nhold RightArrow\nwait 1\nrelease RightArrow\nhold LeftArrow\nwait 0.5\nrelease LeftArrow\n"
                + "show ShowcaseMovement\nhold DownArrow\nwait 0.1\nrelease DownArrow\nshow Wheel\nwait 0.1\nshow Wheel\n"
                + "hold UpArrow\nwait 0.2\nrelease UpArrow\nshow Wheel\nwait 0.1\nshow Wheel\n"
                + "show Plane\nshow Main Camera\nshow HighlightCube\nwait 1\nshow HighlightCube\n"
                + "click AssetName\nclick ToggleFullScreen\nshow Text Package Title\nclick ToggleFullScreen\nshow Text Package Title\n", "Showcase"));
            Assert.Contains("at (0.0, 0.0, 0.5)", s[0]);
            // Of the four wheel rotations, two are taken after Down and two after Up.
            float[] x = RotationX(s.Skip(1).Take(4));
            Assert.True(x[0] > 0 && x[1] > x[0], "Down spins the wheel forward: " + string.Join(", ", x));
            Assert.True(x[3] < x[2], "Up spins it back: " + string.Join(", ", x));
            Assert.Contains("at (25.0, 0.0, 25.0)", s[5]);
            Assert.Contains("at (25.0, 40.0, 0.0) rotation (65.0, 0.0, 0.0)", s[6]);
            string[] cube = new[] { s[7], s[8] }.Select(c => Regex.Match(c, @"at \(([^)]*)\)").Groups[1].Value).ToArray();
            Assert.NotEqual(cube[0], cube[1]);
            // The cube moves over one second but always stays at height 2.
            Assert.All(cube, c => Assert.Contains(", 2.0, ", c));
            // The first toggle switches to 1920x1080 full screen, and the second one returns to a
            // 1280x720 window.
            Assert.Contains("fullscreen 1920x1080", s[9]);
            Assert.Contains("Text Package Title \"Breaking Blocks Showcase\"", s[9]);
            Assert.Contains("window 1280x720", s[10]);
            Assert.Contains("Application.OpenURL www.unity3d.com", run.Log);
            Assert.Equal("", run.Errors);
        }
    }
}
