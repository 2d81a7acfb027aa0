/*
 * Builds the app's object tree in code, wiring each controller's fields and each button's click,
 * then wakes and starts it. Awake goes first to the root objects' own components, then through
 * every UI panel. Start and OnApplicationFocus(true) follow through the whole tree. The options,
 * script page and popup are hidden only after that. Afterwards the caller drives the scene: Frame
 * advances the static Time by a fixed step and broadcasts Update, Wait runs whole frames, and
 * Down, Up and Press reach one object's pointer handlers and click. Active and Find see only
 * objects whose own flag and every ancestor's are set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of Unity: builds the app's scene with its fields and buttons set as the scene sets them,
// wakes and starts it, runs its frames, and delivers a user's presses.
public class Scene
{
    /// <summary>
    /// Seconds of game time per frame: Wait(1) runs 50 frames.
    /// </summary>
    public const float FrameSeconds = 0.02f;
    /// <summary>
    /// A file URL of the Sheets folder beside the program, ending in a slash so LoadSheet can
    /// append "Balance.tsv" straight to it.
    /// </summary>
    public static readonly string ShippedSheetsUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "Sheets") + "/").AbsoluteUri;
    /// <summary>
    /// Parentless objects in the order added; this order is the Awake order and the order in which
    /// Active and Broadcast walk the tree.
    /// </summary>
    private readonly List<GameObject> roots = new List<GameObject>();

    public Scene(string sheetsUrl = null)
    {
        // Time is static and shared, so each new scene restarts the clock that scheduled tasks
        // compare against.
        Time.time = 0;
        GameObject sheets = Add(null, "GoogleSheetsManager");
        sheets.AddComponent<GoogleSheetsManager>().SheetsUrl = sheetsUrl ?? ShippedSheetsUrl;
        // The data controllers must be children of the sheets object, because LoadData finds them
        // with GetComponentInChildren during its Awake.
        BalanceDataController bdc = Add(sheets, "BalanceDataController").AddComponent<BalanceDataController>();
        Add(sheets, "TextsDataController").AddComponent<TextsDataController>();
        Add(null, "BalanceController").AddComponent<BalanceController>().bdc = bdc;
        Add(null, "Scheduler").AddComponent<Scheduler>();
        PopupController popupController = Add(null, "PopupController").AddComponent<PopupController>();
        GameObject timer = Add(null, "TimerController");
        timer.AddComponent<TimerController>().NoisePopupSound = Add(timer, "NoiseSound").AddComponent<AudioSource>();
        ScriptsController scripts = Add(null, "ScriptsController").AddComponent<ScriptsController>();
        GameObject ui = Add(null, "UI");
        UIController uiController = ui.AddComponent<UIController>();
        AddButton(ui, "Menu", uiController.SwitchOptionsEnabled, "Menu");

        GameObject options = Add(ui, "Options");
        uiController.Options = options;
        OptionsController optionsController = options.AddComponent<OptionsController>();
        optionsController.AboutApp = AddButton(options, "AboutApp", optionsController.OpenAboutApp, "Options_AboutApp");
        optionsController.AboutScavenge = AddButton(options, "AboutScavenge", optionsController.OpenAboutScavenge, "Options_AboutScavenge");
        optionsController.AboutLockpick = AddButton(options, "AboutLockpick", optionsController.OpenAboutLockpick, "Options_AboutLockpick");
        optionsController.Exit = AddButton(options, "Exit", optionsController.OnExit, "Options_Exit");
        AddButton(options, "Reset", optionsController.ResetSavedData, "Options_Reset");
        AddButton(options, "English", () => optionsController.SetLanguage(0), "Language_English");
        AddButton(options, "Polish", () => optionsController.SetLanguage(1), "Language_Polish");

        GameObject keypad = Add(ui, "Keypad");
        PickScriptController pickScript = keypad.AddComponent<PickScriptController>();
        pickScript.Text = Add(keypad, "Number").AddComponent<Text>();
        // The number string is declared inside the loop so each key's lambda captures its own
        // digit; the for variable is shared by all iterations and would read 10 in every click.
        for (int digit = 0; digit <= 9; digit++)
        {
            string number = digit.ToString();
            AddKey(keypad, number, () => pickScript.AddNumber(number), null).text = number;
        }
        AddKey(keypad, "Backspace", pickScript.Backspace, null).text = "<";
        AddKey(keypad, "Open", pickScript.TryToOpenScript, "Keypad_Open");

        GameObject page = Add(ui, "ScriptPage");
        scripts.ScriptPage = page;
        scripts.ScriptText = AddLabel(page, "ScriptText", null);
        AddButton(page, "PageClose", () => page.SetActive(false), "Page_Close");
        GameObject popup = Add(ui, "Popup");
        popupController.Popup = popup;
        popupController.PopupText = AddLabel(popup, "PopupText", null);
        AddButton(popup, "PopupOk", () => popup.SetActive(false), "Popup_Ok");

        GameObject lockpicking = Add(ui, "Lockpicking");
        LockpickingGame game = lockpicking.AddComponent<LockpickingGame>();
        game.TopLine = AddImage(lockpicking, "TopLine", 150).gameObject;
        game.MiddleLine = AddImage(lockpicking, "MiddleLine", 0).gameObject;
        game.BottomLine = AddImage(lockpicking, "BottomLine", -150).gameObject;
        game.Lockpick = AddImage(lockpicking, "Lockpick", 0).gameObject;
        for (int i = 1; i <= 5; i++)
        {
            GameObject flap = Add(lockpicking, "Flap" + i);
            foreach (string part in new[] { "Top", "Bottom", "TopTop", "TopBottom", "BottomTop", "BottomBottom" })
            {
                // Top and Bottom images are 40 by 40; the four thin parts are 40 by 10.
                float height = part == "Top" || part == "Bottom" ? 40 : 10;
                AddImage(flap, part, 0).GetComponent<RectTransform>().sizeDelta = new Vector2(40, height);
            }
            Flap flapScript = flap.AddComponent<Flap>();
            flapScript.WinColor = new Color(0, 1, 0);
            flapScript.FailColor = new Color(1, 0, 0);
            game.Flaps.Add(flapScript);
        }
        // Its click is null, so Press on it delivers only the pointer down and up.
        Button gameButton = AddButton(lockpicking, "GameButton", null, null);
        AddImage(gameButton.gameObject, "Image", 0);
        GameButton gameButtonScript = gameButton.gameObject.AddComponent<GameButton>();
        gameButtonScript.Game = game;
        gameButtonScript.PressedColor = Color.gray;

        GameObject microphone = Add(ui, "Microphone");
        MicrophoneController mic = microphone.AddComponent<MicrophoneController>();
        mic.Volume = AddImage(microphone, "Volume", -200);
        mic.MicButton = AddButton(microphone, "MicButton", mic.OnSwitchEnable, null);
        AddImage(mic.MicButton.gameObject, "Image", 0);
        // The sprites are named so that show can print which one an image holds.
        mic.MicOn = new Sprite { name = "MicOn" };
        mic.MicOff = new Sprite { name = "MicOff" };
        mic.MicBG = AddImage(microphone, "MicBG", 0);
        mic.ButtonBG = AddImage(microphone, "ButtonBG", 0);
        mic.Sounds = new[] { Add(microphone, "Music").AddComponent<AudioSource>(), Add(microphone, "Steps").AddComponent<AudioSource>() };
        // Added last, so its own Awake runs after every other root's.
        Add(null, "LanguageManager").AddComponent<LanguageManager>();

        // The script execution order: the managers, one object each, wake before the panels that use them.
        foreach (GameObject root in roots)
        {
            // SendMessage reaches only the root's own components; children of roots, such as the
            // data controllers and NoiseSound, get no Awake here.
            root.SendMessage("Awake");
        }
        foreach (Transform panel in ui.transform)
        {
            // Every panel is still active here, so the objects hidden below also receive Awake,
            // Start and the focus call.
            panel.gameObject.BroadcastMessage("Awake");
        }
        // BroadcastMessage skips inactive objects, which is why the panels are hidden only after
        // these two broadcasts.
        Broadcast("Start");
        Broadcast("OnApplicationFocus", true);
        options.SetActive(false);
        page.SetActive(false);
        popup.SetActive(false);
    }

    // The active objects, depth first, as a user sees them.
    public IEnumerable<GameObject> Active()
    {
        return roots.SelectMany(Active);
    }

    // The active object of that name, or null.
    public GameObject Find(string name)
    {
        // The first match in depth-first order wins: "Image" exists under GameButton and
        // MicButton, and Lockpicking comes before Microphone, so GameButton's is found.
        return Active().FirstOrDefault(shown => shown.name == name);
    }

    public void Down(GameObject target)
    {
        // An object with no handler ignores the press; each call passes a new, empty event.
        target.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
    }

    public void Up(GameObject target)
    {
        target.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
    }

    /// <summary>
    /// Down, then up, then the click, as a tap would fire them.
    /// </summary>
    public void Press(GameObject target)
    {
        Down(target);
        Up(target);
        target.GetComponent<Button>()?.onClick?.Invoke();
    }

    /// <summary>
    /// The name must belong to an active object: Find gives null otherwise, and Down then calls
    /// GetComponent on null.
    /// </summary>
    public void Press(string name)
    {
        Press(Find(name));
    }

    public void Frame()
    {
        Time.deltaTime = FrameSeconds;
        Time.time += FrameSeconds;
        Broadcast("Update");
    }

    public void Wait(float seconds)
    {
        // The count is rounded to the nearest even on a tie. Wait(0.01) gives exactly 0.5 and runs
        // no frame, and a zero or negative wait runs none.
        for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++)
        {
            Frame();
        }
    }

    /// <summary>
    /// A null value sends the call with no argument.
    /// </summary>
    private void Broadcast(string methodName, object value = null)
    {
        foreach (GameObject root in roots)
        {
            root.BroadcastMessage(methodName, value);
        }
    }

    private static IEnumerable<GameObject> Active(GameObject gameObject)
    {
        // Checking only this object's flag is enough, because the recursion never enters the
        // children of an inactive one.
        if (!gameObject.activeSelf)
        {
            return Enumerable.Empty<GameObject>();
        }
        return new[] { gameObject }.Concat(gameObject.transform.Cast<Transform>().SelectMany(child => Active(child.gameObject)));
    }

    private GameObject Add(GameObject parent, string name, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.localPosition = new Vector3(0, y, 0);
        if (parent == null)
        {
            roots.Add(gameObject);
        }
        else
        {
            // Setting parent also adds the object to the parent's children, which is what the tree
            // walks enumerate.
            gameObject.transform.parent = parent.transform;
        }
        return gameObject;
    }

    private Image AddImage(GameObject parent, string name, float y)
    {
        return Add(parent, name, y).AddComponent<Image>();
    }

    private LanguageItem AddLabel(GameObject parent, string name, string textId)
    {
        GameObject label = Add(parent, name);
        label.AddComponent<Text>();
        LanguageItem item = label.AddComponent<LanguageItem>();
        item.TextId = textId;
        return item;
    }

    // A button whose click calls what the scene wires to it, with a label of that text id where one is given.
    private Button AddButton(GameObject parent, string name, Action click, string textId)
    {
        Button button = Add(parent, name).AddComponent<Button>();
        button.onClick = click;
        if (textId != null)
        {
            // The label is a child named after the button, such as "MenuText".
            AddLabel(button.gameObject, name + "Text", textId);
        }
        return button;
    }

    // A keypad button: its label turns the pressed colour while it is held down.
    private Text AddKey(GameObject keypad, string name, Action click, string textId)
    {
        Button key = AddButton(keypad, name, click, textId);
        key.gameObject.AddComponent<ChangeTextButton>().PressedColor = Color.gray;
        // A key with a text id already has its label from AddButton. Digit keys and Backspace get
        // a plain Text child instead, such as "0Text", which the caller then fills.
        return key.GetComponentInChildren<Text>() ?? Add(key.gameObject, name + "Text").AddComponent<Text>();
    }
}
