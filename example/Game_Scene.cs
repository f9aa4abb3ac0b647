/*
 * Start passes Build to Engine.Boot, which resets game time, clears the scene and calls Build;
 * Engine then calls Start on each behaviour, so the controller starts with every field already
 * filled. Build creates the objects, stores them in the controller's fields, wires the persistent
 * listeners and registers each command word in Controls. Command later matches one typed line
 * against Controls, checks that the control can be reached from the topmost open window, drives
 * it, and lets game time run on. Controller and Controls are static and replaced on every build,
 * so Command must follow Start, and references kept from an earlier build point at discarded
 * objects.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the editor would have saved it: the objects behind every
/// field of Game_Controller, the Audio_Manager with its sounds, and the listeners a scene wires.
/// Controls names each control that a command can click or move.
/// </summary>
public static class Game_Scene
{
    /// <summary>
    /// Engine.Load records this as the active scene's name, which SceneManager.GetActiveScene then
    /// reports.
    /// </summary>
    public const string Name = "Game";

    /// <summary>A clickable button or a slider, the objects that must show for it to answer, and
    /// the window it sits in (null for the table).</summary>
    public class Control
    {
        /// <summary>
        /// Command casts any target that is not a Slider to Button, so only these two kinds may be
        /// stored here.
        /// </summary>
        public Selectable target;
        /// <summary>
        /// The control answers only while this equals the topmost open window; null means it
        /// answers only when no window is open.
        /// </summary>
        public GameObject window;
        /// <summary>
        /// Each object must have its own active flag set; the flags of parent objects are not
        /// consulted.
        /// </summary>
        public GameObject[] shown;
    }

    public static Game_Controller Controller;
    /// <summary>
    /// Keyed by lower-case command word, since Command lowercases the first word before the lookup.
    /// </summary>
    public static Dictionary<string, Control> Controls;

    /// <summary>The program's start: loads the scene, so that Start runs.</summary>
    public static void Start()
    {
        // The lambda ignores the requested scene name, so any load, even one under another name,
        // rebuilds this same scene.
        Engine.Boot(Name, name => Build());
    }

    static T Make<T>(string name) where T : Component, new()
    {
        // AddComponent copies the object's name onto the component, and the GameObject constructor
        // adds the object to the engine's list; that is how Audio_Manager.Play finds sounds by
        // name and how Load reaches each behaviour's Start.
        return new GameObject(name).AddComponent<T>();
    }

    static Sprite Blank(string name)
    {
        // A sprite that carries only its name; printing shows that name and tests compare these
        // objects by reference.
        return new Sprite { name = name };
    }

    /// <summary>
    /// Nine sprites per language, button by button with its three states in turn: index 0 is
    /// "Invest_" plus the language, index 4 is "Take_Loan_Pressed_" plus it, index 8 is
    /// "Return_Loan_Disabled_" plus it.
    /// </summary>
    static Sprite[] Button_Sprites(string language)
    {
        List<Sprite> sprites = new List<Sprite>();
        foreach (string button in new[] { "Invest", "Take_Loan", "Return_Loan" })
        {
            foreach (string state in new[] { "", "_Pressed", "_Disabled" })
            {
                sprites.Add(Blank(button + state + "_" + language));
            }
        }
        return sprites.ToArray();
    }

    static void Add(string command, Selectable target, GameObject window, params GameObject[] shown)
    {
        // The indexer replaces an earlier entry under the same word instead of throwing; with no
        // shown objects, params gives an empty array, so Command's loop simply finds nothing to
        // check.
        Controls[command] = new Control { target = target, window = window, shown = shown };
    }

    static void Build()
    {
        // A fresh dictionary on each build drops controls that point at the previous scene's
        // objects.
        Controls = new Dictionary<string, Control>();

        // This same array is captured by the Sound slider listener below, so one slider sets the
        // volume of all four effects.
        AudioSource[] sounds = { Make<AudioSource>("Click"), Make<AudioSource>("Shuffle"), Make<AudioSource>("Coins"), Make<AudioSource>("Deal") };
        Make<Audio_Manager>("Audio_Manager").sounds = sounds;
        // Kept out of the effects array, so only the Music slider changes its volume.
        AudioSource music = Make<AudioSource>("Music");

        // Its Start runs only after Build returns, which is why its fields can all be assigned
        // after it is created.
        Game_Controller c = Make<Game_Controller>("Game_Controller");
        Controller = c;

        c.p_total_text = Make<Text>("Player_Total");
        c.o_total_text = Make<Text>("Opponent_Total");
        c.p_investment_text = Make<Text>("Player_Investment");
        c.o_investment_text = Make<Text>("Opponent_Investment");
        c.P_Turn_Indicator = new GameObject("Player_Turn");
        c.O_Turn_Indicator = new GameObject("Opponent_Turn");

        c.Deck_Image = Blank("Deck");
        c.Deck_Image_Pressed = Blank("Deck_Pressed");
        c.Deck_Btn = Make<Button>("Deck");
        c.Deck_Btn.image.sprite = c.Deck_Image;
        c.Deck_Obj = c.Deck_Btn.gameObject;
        c.card_face = new List<GameObject>();
        foreach (string face in new[] { "0", "1", "2", "minus" })
        {
            GameObject card = new GameObject(face);
            // Hidden so that no face shows before the first draw.
            card.SetActive(false);
            c.card_face.Add(card);
        }
        // Current_Card begins as the "0" face until a draw replaces it.
        c.Current_Card = c.card_face[0];

        c.Invest_Btn = Make<Button>("Invest");
        c.Loan_Btn = Make<Button>("Take_Loan");
        c.Loan_Button = c.Loan_Btn.gameObject;
        c.Return_Loan_Btn = Make<Button>("Return_Loan");
        c.Return_Loan_Button = c.Return_Loan_Btn.gameObject;
        // The return button starts hidden; Program prints whichever loan button has its object
        // active.
        c.Return_Loan_Button.SetActive(false);
        c.eng_buttons = Button_Sprites("Eng");
        c.rus_buttons = Button_Sprites("Rus");
        c.ukr_buttons = Button_Sprites("Ukr");

        // Results and confirmation window
        c.Window = new GameObject("Window");
        c.Window.SetActive(false);
        c.WindowHeader = Make<TextMeshProUGUI>("Header");
        c.WindowSubHeader = Make<TextMeshProUGUI>("SubHeader");
        c.WindowResults = Make<TextMeshProUGUI>("Results");
        c.WindowHint = Make<TextMeshProUGUI>("Hint");
        c.WindowButton1 = Make<TextMeshProUGUI>("Button1_Text");
        c.WindowButton2 = Make<TextMeshProUGUI>("Button2_Text");
        c.Window_Button_1 = Make<Button>("Window_Button_1");
        c.Window_Button_1_Obj = c.Window_Button_1.gameObject;
        c.Window_Button_2 = Make<Button>("Window_Button_2");
        c.slider = Make<Slider>("InvestmentSlider");
        // The slider starts at 0 within 0..1, so raising the lower bound to 1 moves the value to
        // 1; wholeNumbers is set first so bound changes round, and because onValueChanged gets its
        // listener only further down, this move calls no BetUpdate.
        c.slider.wholeNumbers = true;
        c.slider.minValue = 1;
        c.InvestmentSlider = c.slider.gameObject;
        c.Slider_Bet_Display = Make<TextMeshProUGUI>("Bet_Display");

        // Settings window
        c.Settings_Window = new GameObject("Settings_Window");
        c.Settings_Window.SetActive(false);
        c.Settings = new GameObject("Settings");
        c.Credits_Obj = new GameObject("Credits");
        c.Credits_Obj.SetActive(false);
        c.Settings_Window_Header = Make<TextMeshProUGUI>("Settings_Header");
        c.Sound_Toggle = Make<TextMeshProUGUI>("Sound_Label");
        c.Sound_Slider = Make<Slider>("Sound_Slider");
        // The default range is 0..1, so 1 is full volume; it is set before any listener is wired,
        // so no volume callback fires.
        c.Sound_Slider.value = 1;
        c.Music_Toggle = Make<TextMeshProUGUI>("Music_Label");
        c.Music_Slider = Make<Slider>("Music_Slider");
        c.Music_Slider.value = 1;
        c.Language_Toggle = Make<TextMeshProUGUI>("Language_Label");
        c.Language_Name = Make<TextMeshProUGUI>("Language_Name");
        c.Credits_BtnName = Make<TextMeshProUGUI>("Credits_Button_Text");
        c.Credits_Text = Make<TextMeshProUGUI>("Credits_Text");
        Button back = Make<Button>("SettingsBtn1");
        c.SettingsBtn1_Obj = back.gameObject;
        // The back button stays hidden until the credits page reveals it.
        c.SettingsBtn1_Obj.SetActive(false);
        c.SettingsBtn1_Text = Make<TextMeshProUGUI>("SettingsBtn1_Text");
        Button close = Make<Button>("SettingsBtn2");
        c.SettingsBtn2_Text = Make<TextMeshProUGUI>("SettingsBtn2_Text");
        // These four buttons are kept only as locals, reachable through their listeners and
        // Controls.
        Button settings = Make<Button>("Settings_Button");
        Button left = Make<Button>("Language_Left");
        Button right = Make<Button>("Language_Right");
        Button credits = Make<Button>("Credits_Button");

        // The listeners the scene wires
        c.Invest_Btn.onClick.AddPersistentListener(c.InvestmentWindow);
        c.Invest_Btn.onClick.AddPersistentListener(c.Click_Sound);
        c.Loan_Btn.onClick.AddPersistentListener(c.LoanWindow);
        c.Loan_Btn.onClick.AddPersistentListener(c.Click_Sound);
        c.Return_Loan_Btn.onClick.AddPersistentListener(c.LoanWindow);
        c.Return_Loan_Btn.onClick.AddPersistentListener(c.Click_Sound);
        c.Deck_Btn.onClick.AddPersistentListener(c.Deal_Sound);
        c.Deck_Btn.onClick.AddPersistentListener(c.Deal_Card);
        // The slider's value argument is discarded; the listener fires only when Set actually
        // changes the value.
        c.slider.onValueChanged.AddPersistentListener(value => c.BetUpdate());
        foreach (Button button in new[] { c.Window_Button_1, c.Window_Button_2 })
        {
            // Both window buttons hide the window before Check_Window_Closed runs, and any
            // listener added to them from code runs after all three.
            button.onClick.AddPersistentListener(() => c.Window.SetActive(false));
            button.onClick.AddPersistentListener(c.Check_Window_Closed);
            button.onClick.AddPersistentListener(c.Click_Sound);
        }
        settings.onClick.AddPersistentListener(c.SettingsWindow);
        left.onClick.AddPersistentListener(c.Language_Scroll_Left);
        right.onClick.AddPersistentListener(c.Language_Scroll_Right);
        // Credits swap the settings page for the credits page and reveal the back button, with no
        // controller call.
        credits.onClick.AddPersistentListener(() =>
        {
            c.Settings.SetActive(false);
            c.Credits_Obj.SetActive(true);
            c.SettingsBtn1_Obj.SetActive(true);
        });
        back.onClick.AddPersistentListener(c.SettingsWindow);
        // Close hides the window, unpauses and saves in that order, so settings changed while the
        // window was open are written as it closes, which the save test relies on.
        close.onClick.AddPersistentListener(() => c.Settings_Window.SetActive(false));
        close.onClick.AddPersistentListener(c.UnPause_Game);
        close.onClick.AddPersistentListener(c.SaveGameData);
        close.onClick.AddPersistentListener(c.Check_Window_Closed);
        c.Sound_Slider.onValueChanged.AddPersistentListener(value =>
        {
            foreach (AudioSource sound in sounds)
            {
                sound.volume = value;
            }
        });
        // Music volume follows its slider directly.
        c.Music_Slider.onValueChanged.AddPersistentListener(value => music.volume = value);

        // With no window and no shown objects, invest and settings answer only on the bare table
        // while their button is interactable.
        Add("invest", c.Invest_Btn, null);
        Add("loan", c.Loan_Btn, null, c.Loan_Button);
        Add("return", c.Return_Loan_Btn, null, c.Return_Loan_Button);
        Add("deck", c.Deck_Btn, null, c.Deck_Obj);
        Add("settings", settings, null);
        // stake needs the investment window with its slider visible; confirm needs the first
        // window button visible, while ok only needs the window open.
        Add("stake", c.slider, c.Window, c.InvestmentSlider);
        Add("confirm", c.Window_Button_1, c.Window, c.Window_Button_1_Obj);
        Add("ok", c.Window_Button_2, c.Window);
        // The language arrows, credits and both sliders need the settings page itself, so they
        // stop answering while credits show; close answers on either page.
        Add("left", left, c.Settings_Window, c.Settings);
        Add("right", right, c.Settings_Window, c.Settings);
        Add("credits", credits, c.Settings_Window, c.Settings);
        Add("sound", c.Sound_Slider, c.Settings_Window, c.Settings);
        Add("music", c.Music_Slider, c.Settings_Window, c.Settings);
        Add("back", back, c.Settings_Window, c.SettingsBtn1_Obj);
        Add("close", close, c.Settings_Window);
    }

    /// <summary>
    /// Clicks one control or moves one slider ("stake 5", "sound 0"), then lets game time run on.
    /// False when no control has that name, or it does not answer: disabled, hidden, or behind an
    /// open window.
    /// </summary>
    public static bool Command(string line)
    {
        // Splits on spaces only, dropping empty pieces, so "stake   5" works but a tab stays part
        // of a word.
        string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !Controls.TryGetValue(words[0].ToLowerInvariant(), out Control control))
        {
            return false;
        }

        // Settings_Window is checked first, so while both windows are open only settings controls
        // can answer.
        GameObject top = Controller.Settings_Window.activeSelf ? Controller.Settings_Window
            : Controller.Window.activeSelf ? Controller.Window : null;
        bool answers = control.window == top && control.target.interactable;
        foreach (GameObject shown in control.shown)
        {
            answers = answers && shown.activeSelf;
        }
        if (!answers)
        {
            return false;
        }

        // Any target that is not a slider is a Button, since every entry Build adds holds one of
        // the two.
        if (control.target is Slider slider)
        {
            // Invariant culture makes "0.5" parse the same under any locale; a missing or
            // unreadable number rejects the command before the engine runs. Set then clamps and
            // rounds: "stake 99" against a maximum of 25 lands on 25.
            if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value))
            {
                return false;
            }
            // An unchanged value raises no event but still counts as answered.
            slider.value = value;
        }
        else
        {
            ((Button)control.target).onClick.Invoke();
        }
        // Lets the delayed work of the click, such as a results window due after a draw, finish
        // before Command returns, unless the game is paused.
        Engine.Run();
        return true;
    }
}
