/*
 * Drives the app's scene through a Scene helper: tests press buttons by name, advance time frame
 * by frame, and read back texts, colours and positions. The constructor points persistent data at
 * an empty temporary folder and clears the microphone variable. Dispose deletes that folder and
 * restores the culture. Test parallelization is off because the tests share static state:
 * Application fields, the environment variable, CurrentCulture and each controller's static
 * Instance. The Hit and Miss helpers step frames until a flap's y meets a condition, then press
 * GameButton.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The app's jobs, played through its scene as the example builds it. Each test starts with no saved sheets.
public class JobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder for saved data,
    /// the fake server and the WAV.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Captured so Dispose can undo the pl-PL culture set by the sheet test.
    /// </summary>
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;

    public JobTests()
    {
        // The data subfolder starts empty, so no sheets saved by an earlier test are found.
        Application.persistentDataPath = Path.Combine(folder, "data");
        // Platform is static, so it is reset here; otherwise the Theory's Windows case would carry
        // into later tests.
        Application.platform = RuntimePlatform.LinuxPlayer;
        // With the variable unset, Microphone.devices is empty unless a test writes a WAV and sets
        // it.
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
    }

    public void Dispose()
    {
        // Recursive, so saved sheets, server copies and the WAV all go.
        Directory.Delete(folder, true);
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void LockpickingWonFlapByFlapOpensTheLockAndRestarts()
    {
        Scene scene = new Scene();
        List<Flap> flaps = LockpickingGame.Instance.Flaps;
        // Lockpick x expected after each of the first four hits, moving right from the start at
        // -630.
        float[] stages = { -558, -488, -415, -344 };
        for (int i = 0; i < 4; i++)
        {
            Hit(scene, flaps[i]);
            Assert.Equal(new Color(0, 1, 0), Colour(flaps[i]));
            Assert.Equal(stages[i], LockpickX(scene));
        }
        // The fifth hit opens the lock: the popup appears, the lockpick returns to -630 and every
        // flap is white again.
        Hit(scene, flaps[4]);
        Assert.Equal("The lock is open!", Shown(scene, "PopupText"));
        Assert.Equal(-630, LockpickX(scene));
        Assert.All(flaps, flap => Assert.Equal(Color.white, Colour(flap)));
    }

    [Fact]
    public void LockpickingMissResetsAMomentLaterAndTheLastAllowedMissFails()
    {
        Scene scene = new Scene();
        List<Flap> flaps = LockpickingGame.Instance.Flaps;
        // Each round hits flap 0 and then misses flap 1. The red flap and the lockpick stay put
        // for over 0.2 s. By 0.4 s both are reset, and after the last allowed miss the failure
        // popup is showing.
        for (int miss = 1; miss <= BalanceController.Instance.GameMaxFail; miss++)
        {
            Hit(scene, flaps[0]);
            Miss(scene, flaps[1]);
            Assert.Equal(new Color(1, 0, 0), Colour(flaps[1]));
            Assert.Equal(-558, LockpickX(scene));
            scene.Wait(0.2f);
            Assert.Null(scene.Find("Popup"));
            scene.Wait(0.2f);
            Assert.All(flaps, flap => Assert.Equal(Color.white, Colour(flap)));
            Assert.Equal(-630, LockpickX(scene));
        }
        Assert.Equal("The lockpick broke.", Shown(scene, "PopupText"));
        // The flaps keep moving under the failure popup: one frame later flap 0's y has changed.
        float y = flaps[0].transform.localPosition.y;
        scene.Frame();
        Assert.NotEqual(y, flaps[0].transform.localPosition.y);
    }

    [Fact]
    public void LockpickingCountsOnlyTheMissesSinceTheLockWasLastOpened()
    {
        Scene scene = new Scene();
        List<Flap> flaps = LockpickingGame.Instance.Flaps;
        // Makes one miss fewer than the limit, each followed by a wait long enough for the reset.
        for (int miss = 1; miss < BalanceController.Instance.GameMaxFail; miss++)
        {
            Miss(scene, flaps[0]);
            scene.Wait(0.4f);
        }
        // Flaps are back at the start after the reset, so hitting them in order opens the lock.
        flaps.ForEach(flap => Hit(scene, flap));
        scene.Press("PopupOk");
        // This miss would reach the limit if earlier misses still counted; no popup shows that
        // opening the lock cleared the count.
        Miss(scene, flaps[0]);
        scene.Wait(0.4f);
        Assert.Null(scene.Find("Popup"));
    }

    [Fact]
    public void MicrophoneHearingNoiseFillsTheBarAndWarnsOncePerCooldown()
    {
        // A sine of amplitude 0.9 stands for a loud room.
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", WriteWav(0.9));
        Scene scene = new Scene();
        scene.Press("MicButton");
        Assert.Equal("MicOn", scene.Find("MicButton").transform.FindChild("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(Color.white, scene.Find("MicBG").GetComponent<Image>().color);
        Assert.False(scene.Find("Music").GetComponent<AudioSource>().enabled);
        // The bar is already full, yet no warning shows 0.5 s before the initial cooldown ends. By
        // 0.1 s after it ends, the noise sound has played and the warning is shown.
        scene.Wait(BalanceController.Instance.VolumeInitialCooldown - 0.5f);
        Assert.Equal(1, scene.Find("Volume").GetComponent<Image>().fillAmount);
        Assert.Null(scene.Find("Popup"));
        scene.Wait(0.6f);
        Assert.True(scene.Find("NoiseSound").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Too loud! They heard you.", Shown(scene, "PopupText"));
        scene.Press("PopupOk");
        // After the warning is dismissed, the next one waits for VolumeCooldown: none 1 s before
        // it ends, one by 0.1 s after.
        scene.Wait(BalanceController.Instance.VolumeCooldown - 1);
        Assert.Null(scene.Find("Popup"));
        scene.Wait(1.1f);
        Assert.NotNull(scene.Find("Popup"));

        // A second press turns the mic off. After one frame the icon is MicOff, the music source
        // is enabled again and the bar is at 0.
        scene.Press("MicButton");
        scene.Frame();
        Assert.Equal("MicOff", scene.Find("MicButton").transform.FindChild("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(Color.gray, scene.Find("ButtonBG").GetComponent<Image>().color);
        Assert.True(scene.Find("Music").GetComponent<AudioSource>().enabled);
        Assert.Equal(0, scene.Find("Volume").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void MicrophoneHearingQuietSoundsShowsALowLevel()
    {
        // A tenth of full scale is expected to give a level between 0.03 and 0.041, with no
        // warning.
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", WriteWav(0.1));
        Scene scene = new Scene();
        scene.Press("MicButton");
        scene.Wait(BalanceController.Instance.VolumeInitialCooldown + 0.1f);
        Assert.InRange(scene.Find("Volume").GetComponent<Image>().fillAmount, 0.03f, 0.041f);
        Assert.Null(scene.Find("Popup"));
    }

    [Fact]
    public void MicrophoneOnAMachineWithNoRecordingDeviceShowsNoLevel()
    {
        // With no WAV named, Microphone.Start returns null; the bar must still read 0 and no
        // warning may appear.
        Scene scene = new Scene();
        scene.Press("MicButton");
        scene.Wait(BalanceController.Instance.VolumeInitialCooldown + 0.1f);
        Assert.Equal(0, scene.Find("Volume").GetComponent<Image>().fillAmount);
        Assert.Null(scene.Find("Popup"));
    }

    [Fact]
    public void KeypadTakesUpToFourDigitsAndOpensThatScriptPage()
    {
        Scene scene = new Scene();
        // Backspace and Open on an empty number change nothing and open no page.
        scene.Press("Backspace");
        scene.Press("Open");
        scene.Frame();
        Assert.Equal("", Shown(scene, "Number"));
        Assert.Null(scene.Find("ScriptPage"));
        // Five keys are pressed but only the first four are kept, leading zeros included, giving
        // 0042.
        foreach (string key in new[] { "0", "0", "4", "2", "7" })
        {
            scene.Press(key);
        }
        scene.Frame();
        Assert.Equal("0042", Shown(scene, "Number"));
        scene.Press("Open");
        Assert.Equal("You find a crate of canned food under the stairs.", Shown(scene, "ScriptText"));
        scene.Press("PageClose");
        // Deleting the last digit leaves 004, and Open then shows no page for that number.
        scene.Press("Backspace");
        scene.Press("Open");
        scene.Frame();
        Assert.Equal("004", Shown(scene, "Number"));
        Assert.Null(scene.Find("ScriptPage"));
    }

    [Fact]
    public void OptionsSwitchTheLanguageAndOpenTheAboutPages()
    {
        Scene scene = new Scene();
        scene.Press("Menu");
        // Switching to Polish changes the texts at once, including those on the open options.
        scene.Press("Polish");
        Assert.Equal("Opcje", Shown(scene, "MenuText"));
        Assert.Equal("Przeszukiwanie", Shown(scene, "AboutScavengeText"));
        scene.Press("AboutScavenge");
        Assert.Null(scene.Find("Options"));
        Assert.StartsWith("Przeszukiwanie: bądź cicho.", Shown(scene, "ScriptText"));
        scene.Press("Menu");
        // Switching language while a page is open also changes the page's text.
        scene.Press("English");
        Assert.StartsWith("Scavenging: keep quiet.", Shown(scene, "ScriptText"));
        scene.Press("AboutApp");
        // The about pages are told apart by TextId rather than by their text.
        Assert.Equal("9997", scene.Find("ScriptText").GetComponent<LanguageItem>().TextId);
        scene.Press("Menu");
        scene.Press("AboutLockpick");
        Assert.Equal("9999", scene.Find("ScriptText").GetComponent<LanguageItem>().TextId);
        Assert.Null(scene.Find("Options"));
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, new float[] { 205, 85, -35, -155 })]
    [InlineData(RuntimePlatform.LinuxPlayer, new float[] { 170, 40, -90 })]
    public void OptionsLayTheButtonsOutForThePlatform(RuntimePlatform platform, float[] positions)
    {
        Application.platform = platform;
        Scene scene = new Scene();
        scene.Press("Menu");
        string[] buttons = { "AboutApp", "AboutScavenge", "AboutLockpick", "Exit" };
        // Compares the y of the first positions.Length buttons, in order. Rows are 120 apart on
        // Windows (205 to 85) and 130 apart on Linux (170 to 40).
        Assert.Equal(positions, buttons.Take(positions.Length).Select(button => scene.Find(button).transform.localPosition.y));
        // Exit exists only when four positions are expected, which is the Windows case.
        Assert.Equal(positions.Length == 4, scene.Find("Exit") != null);
    }

    [Fact]
    public void SheetsAreDownloadedOnceSavedAndDownloadedAgainOnReset()
    {
        string server = Directory.CreateDirectory(Path.Combine(folder, "server")).FullName;
        foreach (string sheet in new[] { "Balance.tsv", "Texts.tsv" })
        {
            // The sheets shipped in the test output's Sheets folder act as the server's files.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Sheets", sheet), Path.Combine(server, sheet));
        }
        string url = new Uri(server + "/").AbsoluteUri;
        // pl-PL uses a decimal comma, so reading 0.8 below shows the sheet's numbers are parsed
        // the same under any culture.
        CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
        new Scene(url);
        Assert.Equal(0.8f, BalanceController.Instance.GameMaxFillPercent);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Texts.tsv")));
        // The new server sheets differ from the saved copies, so a download can be told from a
        // reload.
        File.WriteAllText(Path.Combine(server, "Texts.tsv"), "Id\tEnglish\tPolish\nMenu\tSettings\tUstawienia\n");
        File.WriteAllText(Path.Combine(server, "Balance.tsv"), "Key\tVal\nGameMaxFail\t5\n");
        // A second scene still shows the saved values (Options, 3); only Reset fetches the changed
        // sheets (Settings, 5).
        Scene scene = new Scene(url);
        Assert.Equal("Options", Shown(scene, "MenuText"));
        Assert.Equal(3, BalanceController.Instance.GameMaxFail);
        scene.Press("Menu");
        scene.Press("Reset");
        Assert.Equal("Settings", Shown(scene, "MenuText"));
        Assert.Equal(5, BalanceController.Instance.GameMaxFail);
    }

    [Fact]
    public void ButtonsShowThePressedColourWhileHeldDown()
    {
        Scene scene = new Scene();
        // Both a keypad key's text and the game button's child Image turn gray while held and
        // white on release.
        scene.Down(scene.Find("5"));
        Assert.Equal(Color.gray, scene.Find("5Text").GetComponent<Text>().color);
        scene.Up(scene.Find("5"));
        Assert.Equal(Color.white, scene.Find("5Text").GetComponent<Text>().color);
        Image gameButton = scene.Find("GameButton").transform.FindChild("Image").GetComponent<Image>();
        scene.Down(scene.Find("GameButton"));
        Assert.Equal(Color.gray, gameButton.color);
        scene.Up(scene.Find("GameButton"));
        Assert.Equal(Color.white, gameButton.color);
    }

    [Fact]
    public void SchedulerRunsEachTaskOnceAfterItsDelayAndATaskMayAddAnother()
    {
        Scene scene = new Scene();
        List<string> ran = new List<string>();
        // The first task runs between 0.06 s and 0.16 s. The task it adds then runs by 0.36 s, and
        // neither runs twice.
        Scheduler.Instance.AddTask(0.1f, () =>
        {
            ran.Add("first");
            Scheduler.Instance.AddTask(0.1f, () => ran.Add("second"));
        });
        scene.Wait(0.06f);
        Assert.Empty(ran);
        scene.Wait(0.1f);
        Assert.Equal(new[] { "first" }, ran);
        scene.Wait(0.2f);
        Assert.Equal(new[] { "first", "second" }, ran);
    }

    private static string Shown(Scene scene, string name)
    {
        return scene.Find(name).GetComponent<Text>().text;
    }

    private static Color Colour(Flap flap)
    {
        // A flap's colour is read from the Image on its child named Top.
        return flap.transform.FindChild("Top").GetComponent<Image>().color;
    }

    private static float LockpickX(Scene scene)
    {
        return scene.Find("Lockpick").transform.localPosition.x;
    }

    // Presses the game button once the flap's gap is within the win offset of the middle line.
    private static void Hit(Scene scene, Flap flap)
    {
        WaitUntil(scene, () => Math.Abs(flap.transform.localPosition.y) <= BalanceController.Instance.GameWinOffset);
        scene.Press("GameButton");
    }

    private static void Miss(Scene scene, Flap flap)
    {
        // Presses once the flap is more than 20 units from the middle line; the miss tests expect
        // this to count as a miss.
        WaitUntil(scene, () => Math.Abs(flap.transform.localPosition.y) > 20);
        scene.Press("GameButton");
    }

    private static void WaitUntil(Scene scene, Func<bool> condition)
    {
        for (int frame = 0; !condition(); frame++)
        {
            // A cap of 1000 frames makes a condition that is never met fail the test instead of
            // hanging it.
            Assert.True(frame < 1000, "waited too long");
            scene.Frame();
        }
    }

    // A mono 16-bit WAV of a sine at that amplitude, one second at 8 kHz.
    private string WriteWav(double amplitude)
    {
        // Each call overwrites the same file in the test's folder.
        string path = Path.Combine(folder, "microphone.wav");
        using BinaryWriter writer = new BinaryWriter(File.Create(path));
        writer.Write("RIFF"u8);
        // RIFF size is 36 header bytes after the size field (WAVE, the 24-byte fmt chunk and the
        // data header) plus 16000 data bytes.
        writer.Write(36 + 16000);
        writer.Write("WAVEfmt "u8);
        // fmt chunk: 16 bytes long, PCM format 1, one channel, 8000 Hz, byte rate 16000 (8000 ×
        // 2), block align 2, 16 bits per sample.
        writer.Write(16);
        writer.Write((short)1);
        writer.Write((short)1);
        writer.Write(8000);
        writer.Write(16000);
        writer.Write((short)2);
        writer.Write((short)16);
        writer.Write("data"u8);
        // 8000 samples of 2 bytes each give 16000 data bytes.
        writer.Write(16000);
        for (int i = 0; i < 8000; i++)
        {
            // Steps 0.3 rad per sample, about 382 Hz at 8000 Hz. Microphone divides by 32768 when
            // reading, so amplitude 0.9 peaks just under 0.9.
            writer.Write((short)(amplitude * short.MaxValue * Math.Sin(i * 0.3)));
        }
        return path;
    }
}
