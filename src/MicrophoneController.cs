/*
 * Reads the live microphone level into a UI fill bar and warns when the level reaches the top.
 * Awake copies its multiplier and cooldowns from BalanceController.Instance, so that component
 * must already have woken. Recording starts when the app gains focus or the mic is switched on,
 * and stops when focus is lost; isInitialized stops a second Start. While the mic is enabled, each
 * frame turns the peak of the newest samples into a bar level. A full bar triggers a sound and
 * popup through TimerController and PopupController, then a cooldown blocks repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicrophoneController : MonoBehaviour
{
    public static MicrophoneController Instance;
    public Image Volume;
    public Button MicButton;
    public Sprite MicOn;
    public Sprite MicOff;
    public Image MicBG;
    public Image ButtonBG;
    
    /// <summary>
    /// Static so other code can read the latest level; it keeps its last value while the mic is
    /// disabled.
    /// </summary>
    public static float MicLoudness;
    public float MicMultiplier;
    private string device;     
    private AudioClip clipRecord = new AudioClip();     
    private int sampleWindow = 128;    
    private bool micEnable;
    private bool isInitialized;     
    public AudioSource[] Sounds;
    private float multiplier;

    private float initialCooldown;
    private float toLoudCooldown;
    /// <summary>
    /// Seconds left before another max-volume warning may fire; 0 means ready.
    /// </summary>
    private float cooldown;

    void Awake()
    {
        Instance = this;
        multiplier = BalanceController.Instance.VolumeMultiplier;
        initialCooldown = BalanceController.Instance.VolumeInitialCooldown;
        toLoudCooldown = BalanceController.Instance.VolumeCooldown;
        cooldown = 0;
        micEnable = false;
        isInitialized = false;
        SetState();
    }

    void Update()
    {
        if (micEnable)
        {
            // A peak sample of 0.25 squares to 0.0625, and LevelMax multiplies that by 4 to give
            // 0.25; with a multiplier of 2 the bar fills to 0.5.
            MicLoudness = LevelMax() * multiplier;
            Volume.fillAmount = MicLoudness;
            // Unity clamps fillAmount to 0..1, so this catches any level of 1 or more. The test
            // cooldown == 0 works because the countdown below stops at exactly 0.
            if (Volume.fillAmount >= 1 && cooldown == 0)
            {
                TimerController.Instance.PlaySoundNoisePopup();
                PopupController.Instance.ShowPopup("Volume_Max", 70);
                cooldown = toLoudCooldown;
            }
        }else
        {
            Volume.fillAmount = 0;
        }
        if (cooldown > 0)
        {
            // Counts down in frame time whether or not the mic is enabled.
            cooldown = Mathf.Max(cooldown - Time.deltaTime, 0);
        }
    }

    void InitMic()
    {
        // The first listed device is chosen once and then reused. With no devices it stays null,
        // which Unity treats as the default microphone.
        if (device == null && Microphone.devices.Length > 0)
        {
            device = Microphone.devices[0];
        }
        // Records into a looping 999-second clip at 44100 Hz. Arming the initial cooldown keeps a
        // warning from firing just after recording starts.
        clipRecord = Microphone.Start(device, true, 999, 44100);
        cooldown = initialCooldown;
    }

    void StopMicrophone()
    {
        Microphone.End(device);
    }

    float LevelMax()
    {
        float levelMax = 0;
        float[] waveData = new float[sampleWindow];
        // The window starts sampleWindow + 1 samples behind the write position, and the method
        // returns 0 until that many samples exist.
        int micPosition = Microphone.GetPosition(null) - (sampleWindow + 1);
        if (micPosition < 0)
        {
            return 0;
        }
        clipRecord.GetData(waveData, micPosition);
        for (int i = 0; i < sampleWindow; ++i)
        {
            // Squaring gives negative and positive samples the same weight, so an amplitude of 0.5
            // counts as 0.25.
            float wavePeak = waveData[i] * waveData[i];
            if (levelMax < wavePeak)
            {
                levelMax = wavePeak;
            }
        }
        return levelMax * 4;
    }

    void OnApplicationFocus(bool focus)
    {
        // Regaining focus restarts recording only when it was stopped. Losing focus always ends it
        // and clears the flag, so the next focus or switch-on starts it again.
        if (focus == true && isInitialized == false)
        {
            InitMic();
            isInitialized = true;
        }
        if (focus == false)
        {
            StopMicrophone();
            isInitialized = false;
        }
    }

    public void OnSwitchEnable()
    {
        micEnable = !micEnable;
        SetState();
        for (int i = 0; i < Sounds.Length; i++)
        {
            // Audio sources are turned off while the mic is listening and back on when it is
            // switched off.
            Sounds[i].enabled = !micEnable;
        }
        // Switching the mic off does not stop recording; Update just stops reading the level.
        if (micEnable && !isInitialized)
        {
            InitMic();
            isInitialized = true;
        }
    }

    public void SetState()
    {
        // Requires a child named "Image" under MicButton.
        MicButton.transform.FindChild("Image").GetComponent<Image>().sprite = micEnable ? MicOn : MicOff;
        MicBG.color = micEnable ? Color.white : Color.gray;
        ButtonBG.color = micEnable ? Color.white : Color.gray;
    }

    public bool IsMicEnable()
    {
        return micEnable;
    }

    /// <summary>
    /// Lets other code hold off the max-volume warning for one full cooldown period.
    /// </summary>
    public void SetCooldown()
    {
        cooldown = toLoudCooldown;
    }
}
