/*
 * Runs a two-sided card wagering game in which the human player and a computer opponent take turns
 * staking part of their funds, drawing one card that sets the payout, and racing to a total of 1
 * 000 000. Each turn goes from the stake (InvestmentWindow for the player, Opponent_Turn for the
 * opponent) to Deal_Card, which sets the shared Win amount and fills in the results text. From
 * there it goes to Win_Add, which credits Win, checks for ruin and calls Switch_Turn to check the
 * goal and pass the turn. All screen text is read by index from Window_Text, one of three parallel
 * language tables, so every table must keep the same order of entries. Both sides share one
 * dialog, Window, and each method that opens it clears its button listeners and wires them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Phase of the match. Deal_Card, Win_Add, Get_Loan and Return_Loan branch on PLAYERTURN versus
/// ENEMYTURN to decide whose funds they change. Switch_Turn only acts in those two stages, so WON
/// and LOST stop the turns from alternating.
/// </summary>
public enum GameStage
{
    /// <summary>
    /// Set only by Start, and SetupGame replaces it at once with a random first mover.
    /// </summary>
    START,
    PLAYERTURN,
    ENEMYTURN,
    LOST,
    WON
}
public class Game_Controller : MonoBehaviour
{
    // Game Progress
    public GameStage stage;

    /// <summary>
    /// Current funds of the player and the opponent. SetupGame sets both to 250, a stake is
    /// subtracted when it is placed, and Win_Add adds the card payout back.
    /// </summary>
    public int p_total;
    public int o_total;

    public Text p_total_text;
    public Text o_total_text;

    /// <summary>
    /// Stake riding on the current card. It has already been taken out of the matching total, and
    /// Win_Add resets it to 0 once the card is paid.
    /// </summary>
    int p_investment;
    int o_investment;

    public Text p_investment_text;
    public Text o_investment_text;

    // Deck Processing

    public GameObject Deck_Obj;
    public GameObject Cards;
    /// <summary>
    /// Cards left in deck, kept in step with it after each draw. A value of 0 makes
    /// Check_Deck_Count build and shuffle a fresh deck.
    /// </summary>
    public int card_count;

    /// <summary>
    /// Draw pile of card values, taken from the end. card_face holds the scene objects whose names
    /// equal those values, and Deal_Card shows the one whose name matches the drawn value.
    /// </summary>
    public List<string> deck;
    public List<GameObject> card_face;

    /// <summary>
    /// Amount Deal_Card works out for the current draw, which Win_Add later credits to the side on
    /// turn. It includes the returned stake, so a stake of 40 with a "1" card gives 80.
    /// </summary>
    int Win;

    /// <summary>
    /// Set to true by most methods that open a dialog and back to false by Check_Window_Closed. The
    /// bank's debt-collection notices in Switch_Turn do not set it.
    /// </summary>
    public bool Opened_Window = false;
    public GameObject P_Turn_Indicator;
    public GameObject O_Turn_Indicator;

    /// <summary>
    /// Whether each side owes the bank 250. A side that owes and drops below 20 loses in Win_Add,
    /// and a side that reaches 1 000 000 while owing has 250 collected in Switch_Turn.
    /// </summary>
    public bool Got_Loan = false;
    public bool Opponent_Got_Loan = false;
    public GameObject Loan_Button;
    public GameObject Return_Loan_Button;

    /// <summary>
    /// Player_Turn and Enemy_Turn toggle these together, so the player can act only on their own
    /// turn. Deal_Card disables Deck_Btn again after each draw.
    /// </summary>
    public Button Invest_Btn;
    public Button Loan_Btn;
    public Button Return_Loan_Btn;
    public Button Deck_Btn;

    /// <summary>
    /// Card object now face up. Card_Deal_Delay hides it before showing the next one, and
    /// Check_Deck_Count hides it when the deck is rebuilt.
    /// </summary>
    public GameObject Current_Card;

    // Score Window Elements
    public GameObject Window;
    public TextMeshProUGUI WindowHeader;
    public TextMeshProUGUI WindowSubHeader;
    public TextMeshProUGUI WindowHint;
    public TextMeshProUGUI WindowButton1;
    public TextMeshProUGUI WindowButton2;
    public TextMeshProUGUI WindowResults;

    // Slider Window Elements
    public GameObject InvestmentSlider;
    /// <summary>
    /// Slider steps count tens: BetUpdate turns slider.value into bet = value × 10. maxValue is
    /// p_total / 20 with integer division, so the top bet is about half the funds; with 250 the
    /// maximum is 12 steps, a bet of 120.
    /// </summary>
    public Slider slider;
    public TextMeshProUGUI Slider_Bet_Display;
    /// <summary>
    /// The player's chosen stake, a float taken from the slider and rounded with Mathf.RoundToInt
    /// when InvestmentUpdate applies it. Win_Add resets it to 10 after each payout.
    /// </summary>
    float bet;

    public GameObject Window_Button_1_Obj;
    public Button Window_Button_1;
    public Button Window_Button_2;

    // Settings Elements
    public GameObject Settings_Window;
    public TextMeshProUGUI Settings_Window_Header;

    public GameObject Settings;
    public GameObject Credits_Obj;
    public GameObject SettingsBtn1_Obj;

    public TextMeshProUGUI Sound_Toggle;
    public Slider Sound_Slider;
    public TextMeshProUGUI Music_Toggle;
    public Slider Music_Slider;
    public TextMeshProUGUI Language_Toggle;
    public TextMeshProUGUI Language_Name;
    public TextMeshProUGUI Credits_BtnName;

    public TextMeshProUGUI Credits_Text;
    public TextMeshProUGUI SettingsBtn1_Text;
    public TextMeshProUGUI SettingsBtn2_Text;

    public bool Muted_Sound = false;
    public bool Muted_Music = false;

    public Sprite Deck_Image;
    public Sprite Deck_Image_Pressed;

    /// <summary>
    /// Active language table. Every window reads its text by fixed index, and index 0 holds the
    /// short language label that LoadGameData, the scroll methods and Button_Language_Check use to
    /// recognise the table.
    /// </summary>
    string[] Window_Text;

    /// <summary>
    /// Sprites for the active language. Button_Language_Check reads indices 0 to 8 in groups of
    /// three (normal, pressed, disabled) for the Invest, Loan and Return Loan buttons, so each
    /// language array needs at least nine sprites.
    /// </summary>
    Sprite[] Button_Image; 
    public Sprite[] eng_buttons;
    public Sprite[] rus_buttons;
    public Sprite[] ukr_buttons;


    /// <summary>
    /// Entries are positional and the three tables must line up index by index. For example, index
    /// 22 is the OK label and index 13 is the "Total: " prefix that Deal_Card puts in front of the
    /// result.
    /// </summary>
    static string[] eng = { "Eng", "Investment", "How much do you want to invest?", "You can invest up to half of your fortune. \nMinimum investment is 10.", "Confirm", "Cancel", "Loan", "Would you like to take a loan?", "Loan: 250", "The bank is offering to give you a loan. \nDon't forget to return it or the bank will collect it \nautomatically on your final turn.", "Return debt", "Would you like to return the debt to the bank?", "Results", "Total: ", "You have returned your investment \nand gained a doubled amount as a bonus.", "You have returned your investment \nand gained an equal amount as a bonus.", "You have returned your investment.", "You have lost your investment.", "Opponent has returned their investment \nand gained a doubled amount as a bonus.", "Opponent has returned their investment \nand gained an equal amount as a bonus.", "Opponent has returned their investment.", "Opponent has lost their investment.", "OK", "VICTORY", "Congratulations! You were the first one to reach 1 000 000!", "DEFEAT", "The opponent was the first one to reach 1 000 000. \nGood luck next time.", "New Game", "Please make an investment", "Press \"Invest\" button to make an investment.", "You don't have enough to make an investment", "Take a loan in the bank.", "You don't have enough funds to return the debt", "Try again when you have at least 260.", "You have lost all your funds and can't take any more loans. \nGood luck next time.", "Opponent has lost all his funds and can't take any more loans.", "Opponent took a 250 loan.", "Opponent payed his 250 debt.", "Settings", "Sound", "Music", "Language", "Credits", "This game was inspired by an old tabletop game printed in Ukrainian youth magazine \"Class\" in 1995. This magazine was a great inspiration and source of information and entertainment for the kids of 90s. Thank you for the magnifficent experience.", "Back", "Close", "The bank has collected your 250 debt", "The bank has collected opponents 250 debt" };
    static string[] rus = { "Рус", "Инвестиция", "Сколько вы хотите вложить?", "Вы можете вложить до половины своего состояния. \nМинимальная инвестиция 10.", "ОК", "Отмена", "Взять ссуду", "Желаете взять в долг?", "Заем: 250", "Банк предлагает одолжить денег. \nНе забудьте вернуть долг или банк заберет \nего автоматически на последнем ходу.", "Вернуть долг", "Желаете вернуть долг?", "Результаты", "Итого: ", "Вы вернули ваше вложение \nи получили удвоенную сумму, как бонус.", "Вы вернули ваше вложение \nи получили такую же сумму, как бонус.", "Вы вернули ваше вложение.", "Вы потеряли свое вложение.", "Оппонент вернул свое вложение \nи получил удвоенную сумму, как бонус.", "Оппонент вернул свое вложение \nи получил такую же сумму, как бонус.", "Оппонент вернул свое вложение.", "Оппонент потерял свое вложение.", "OK", "ПОБЕДА", "Поздравляем! Вы получили 1 000 000 первым!", "ПОРАЖЕНИЕ", "Оппонент получил 1 000 000 первым. \nУдачи в следующий раз.", "Новая Игра", "Пожалуйста, сделайте вложение.", "Нажмите кнопку \"Инвестировать\" чтобы сделать вложение.", "У вас не хватает ресурсов, чтоб сделать вложение", "Возьмите в долг в банке.", "У вас не хватает ресурсов, чтобы вернуть долг", "Попробуйте еще раз, когда у вас будет не меньше 260.", "Вы потеряли все свое состояние и не можете больше брать в долг. \nУдачи в следующий раз.", "Оппонент потерял все свое состояние и не может больше брать в долг.", "Оппонент взял 250 в долг.", "Оппонент выплатил свой долг.", "Настройки", "Звук", "Музыка", "Язык", "Благодарность", "Создание этой игры было вдохновлено старой настольной игрой, опубликованной в молодежном журнале \"Класс\" в 1995 году. Этот журнал имел большое значение для детей 90-х и был нескончаемым источником вдохновения. Спасибо редакции журнала за вашу работу.", "Назад", "Закрыть", "Банк забрал ваш долг 250", "Банк забрал долг оппонента 250" };
    static string[] ukr = { "Укр", "Інвестиція", "Яку суму ви би хотіли вкласти?", "Ви можете вкласти до половини вашого капіталу. \nМінімальна інвестиція 10.", "Так", "Ні", "Позика", "Бажаєте взяти позику?", "Позика: 250", "Банк пропонує дати вам позику. \nНе забудьте повернути борг, або Банк забере \nборг автоматично під час останнього ходу.", "Повернути борг", "Бажаєте повернути свій борг Банку?", "Результати", "Всього: ", "Ви повернули свою інвестицію \nі отримали подвоєну суму в прибуток.", "Ви повернули свою інвестицію \nі отримали таку ж суму в прибуток.", "Ви повернули свою інвестицію.", "Ви втратили свою інвестицію.", "Опонент повернув свою інвестицію \nі отримав подвоєну суму в прибуток.", "Опонент повернув свою інвестицію \nі отримав таку ж суму в прибуток.", "Опонент повернув свою інвестицію.", "Опонент втратив свою інвестицію.", "ОК", "ПЕРЕМОГА", "Вітаємо! Ви першим заробили 1 000 000!", "ПОРАЗКА", "Опонент першим заробив 1 000 000. \nНехай щастить наступного разу.", "Нова Гра", "Будь ласка, зробіть вклад", "Натисніть кнопку \"Інвестувати\" щоб зробити вклад.", "У вас не вистарчає коштів, щоб зробити вклад", "Візьміть позику у Банку.", "У вас не вистарчає коштів, щоб віддати борг", "Спробуйте ще раз, коли у вас буде не менше 260.", "Ви втратили всі свої кошти і не можете брати більше позик. \nНехай щастить наступного разу.", "Опонент втратив всі свої кошти і не можете брати більше позик.", "Опонент взяв 250 у борг.", "Опонент виплатив свій борг 250.", "Налаштування", "Звук", "Музика", "Мова", "Вдячність", "Створення цієї гри було надихнуте старою карточною грою \"Мільйонер\", опублікованою у молодіжному журналі \"Клас\" у 1995 році. Цей журнал мав велике значення для дітей 90х і був безкінечним джерелом натхнення. Дякуємо редакції за журналу за вашу роботу і наші неповторні враження.", "Назад", "Вихід", "Банк забрав ваш борг 250", "Банк забрав борг оппонента 250" };

    /// <summary>
    /// This order sets the order of the language arrows: Language_Scroll_Left moves toward index 0
    /// and Language_Scroll_Right toward the end, with no wrap-around.
    /// </summary>
    static string[][] languages = { eng, rus, ukr };

    // Initializing the game
    void Start()
    {
        // Loading first sets Window_Text and the button sprites, which the windows opened later in
        // play rely on.
        LoadGameData();

        stage = GameStage.START;
        SetupGame();
        IndicatorTextUpdate();

        bet = 10;

        Slider_Bet_Display.text = bet.ToString();
        // Get_Loan, Return_Loan and Win_Add recompute this limit when they change p_total.
        slider.maxValue = Mathf.FloorToInt(p_total / 20);
    }

    void SetupGame()
    {
        p_total = 250;
        o_total = 250;

        p_investment = 0;
        o_investment = 0;

        // Random.value lies between 0 and 1, so each side goes first about half the time. Choosing
        // the opponent starts its coroutine straight away.
        if (Random.value >= 0.5f)
        {
            stage = GameStage.PLAYERTURN;
            Player_Turn();
        }
        else
        {
            stage = GameStage.ENEMYTURN;
            Enemy_Turn();
        }
    }

    // Player's and Opponent's turns (Switching player's controls and timing depending on player)
    void Player_Turn()
    {
        // Only shows whose turn it is and re-enables the player's four buttons. The player then
        // drives the turn through the UI: InvestmentWindow first, then Deal_Card.
        P_Turn_Indicator.SetActive(true);
        O_Turn_Indicator.SetActive(false);

        Invest_Btn.interactable = true;
        Loan_Btn.interactable = true;
        Return_Loan_Btn.interactable = true;
        Deck_Btn.interactable = true;
    }

    /// <summary>
    /// Locks the player's buttons for the whole computer turn and hands control to the
    /// Opponent_Turn coroutine. That coroutine ends in the results window, whose OK leads through
    /// Win_Add and Switch_Turn back to Player_Turn.
    /// </summary>
    void Enemy_Turn()
    {
        P_Turn_Indicator.SetActive(false);
        O_Turn_Indicator.SetActive(true);

        Invest_Btn.interactable = false;
        Loan_Btn.interactable = false;
        Return_Loan_Btn.interactable = false;
        Deck_Btn.interactable = false;

        StartCoroutine(Opponent_Turn());
    }

    /// <summary>
    /// Turns the shared window into the end screen. Only the second button stays visible, and it is
    /// rewired to New_Game, so the dialog cannot lead back into play.
    /// </summary>
    void Game_Won()
    {
        Opened_Window = true;
        Window.SetActive(true);
        Window_Button_1_Obj.SetActive(false);
        InvestmentSlider.SetActive(false);

        WindowHeader.text = Window_Text[23]; // VICTORY

        // Under 20 with a loan outstanding is the same ruin condition Win_Add uses to award this
        // win, so the subheader names it instead of the goal.
        if(o_total < 20 && Opponent_Got_Loan == true)
        {
            WindowSubHeader.text = Window_Text[35];  // Opponent has lost all his funds and can't take any more loans
        }
        else
        {
            WindowSubHeader.text = Window_Text[24]; // Congratulations!!! 
        }
        
        WindowResults.text = "";
        WindowHint.text = "";
        WindowButton1.text = "";
        WindowButton2.text = Window_Text[27];

        Window_Button_1.onClick.RemoveAllListeners();
        Window_Button_2.onClick.RemoveAllListeners();
        Window_Button_2.onClick.AddListener(New_Game);
    }

    void Game_Lost()
    {
        Opened_Window = true;
        Window.SetActive(true);
        Window_Button_1_Obj.SetActive(false);
        InvestmentSlider.SetActive(false);

        WindowHeader.text = Window_Text[25]; // DEFEAT

        // Mirrors Game_Won: ruin by the player's own funds gets its own message, while reaching
        // the goal falls through to the opponent-victory text.
        if(p_total < 20 && Got_Loan == true)
        {
            WindowSubHeader.text = Window_Text[34];  // You have lost all your funds and can't take any more loans
        }
        else
        {
            WindowSubHeader.text = Window_Text[26]; //Oh no... Good luck next time!
        }
        
        WindowResults.text = "";
        WindowHint.text = "";
        WindowButton1.text = "";
        WindowButton2.text = Window_Text[27];

        Window_Button_1.onClick.RemoveAllListeners();
        Window_Button_2.onClick.RemoveAllListeners();
        Window_Button_2.onClick.AddListener(New_Game);
    }

    void New_Game()
    {
        // Reloading the scene resets every field to its inspector value, so no manual reset is
        // needed. Time.timeScale is not part of the scene: a match that ended while the bank's
        // notice paused time would start the next one frozen, so it is set back first.
        UnPause_Game();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// With Time.timeScale at 0, coroutines waiting on WaitForSeconds, such as Opponent_Turn, stop
    /// until UnPause_Game sets it back to 1.
    /// </summary>
    void Pause_Game()
    {
        Time.timeScale = 0;
    }

    public void UnPause_Game()
    {
        Time.timeScale = 1;
    }

    // Confirmation windows
    public void InvestmentWindow()
    {
        // Below 20, the largest stake the slider allows, (p_total / 20) × 10, is 0, under the
        // minimum of 10. In that case the player without a loan is sent to the bank, and no
        // listener is attached to continue.
        if(p_total < 20 && Got_Loan == false)
        {
            Opened_Window = true;
            Window.SetActive(true);
            Window_Button_1_Obj.SetActive(false);
            InvestmentSlider.SetActive(false);

            WindowHeader.text = "";
            WindowSubHeader.text = Window_Text[30]; // "You don't have enough to make an investment";
            WindowResults.text = "";
            WindowHint.text = Window_Text[31]; //"Take a loan in the bank.";
            WindowButton1.text = "";
            WindowButton2.text = Window_Text[22];
            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_2.onClick.RemoveAllListeners();
        }
        else
        {
            Opened_Window = true;
            Window.SetActive(true);
            Window_Button_1_Obj.SetActive(true);
            InvestmentSlider.SetActive(true);

            WindowHeader.text = Window_Text[1]; // "Investment"
            WindowSubHeader.text = Window_Text[2]; // "How much?"
            WindowResults.text = "";
            WindowHint.text = Window_Text[3]; // "You can invest up to half of your fortune. Minimum investment is 10.";
            WindowButton1.text = Window_Text[4]; // "Confirm"
            WindowButton2.text = Window_Text[5]; // "Cancel"

            Window_Button_1.onClick.RemoveAllListeners();
            // Confirm first applies the slider stake and then makes sure a deck exists. A deck
            // emptied on the previous draw is rebuilt before the player can press the deck button.
            Window_Button_1.onClick.AddListener(InvestmentUpdate);
            Window_Button_1.onClick.AddListener(Check_Deck_Count);

            Window_Button_2.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// One window serves both directions, chosen by Got_Loan. Without a loan, Confirm calls
    /// Get_Loan; with one, it calls Return_Loan, which may replace this window with a refusal if
    /// funds are short.
    /// </summary>
    public void LoanWindow()
    {
        Opened_Window = true;
        Window.SetActive(true);
        Window_Button_1_Obj.SetActive(true);
        InvestmentSlider.SetActive(false);

        WindowButton1.text = Window_Text[4]; //"Confirm"
        WindowButton2.text = Window_Text[5]; //"Cancel"

        if (Got_Loan == false)
        {
            WindowHeader.text = Window_Text[6]; //"Loan";
            WindowSubHeader.text = Window_Text[7]; //"Would you like to take a loan?";
            WindowResults.text = Window_Text[8]; //"Loan: 250";
            WindowHint.text = Window_Text[9]; //"The bank is offering to give you a loan. Don't forget to return it or the bank will collect it automatically on your final turn.";

            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_1.onClick.AddListener(Get_Loan);

            Window_Button_2.onClick.RemoveAllListeners();
        }
        else if (Got_Loan == true)
        {
            WindowHeader.text = Window_Text[10]; //"Return";
            WindowSubHeader.text = Window_Text[11]; //"Would you like to return the debt to the bank?";
            WindowResults.text = "";
            WindowHint.text = "";

            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_1.onClick.AddListener(Return_Loan);

            Window_Button_2.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Adds only the header and OK; WindowResults and WindowHint keep the text Deal_Card already
    /// wrote, so this must open after Deal_Card. OK is wired to Win_Add, which pays out and moves
    /// the turn on.
    /// </summary>
    public void ResultsWindow()
    {
        Opened_Window = true;
        Window.SetActive(true);
        Window_Button_1_Obj.SetActive(false);
        InvestmentSlider.SetActive(false);

        WindowHeader.text = Window_Text[12]; // Results
        WindowSubHeader.text = "";
        WindowButton1.text = "";
        WindowButton2.text = Window_Text[22]; // Ok

        Window_Button_2.onClick.RemoveAllListeners();
        Window_Button_2.onClick.AddListener(Win_Add);
    }

    /// <summary>
    /// Pauses time while open and relabels every settings control from Window_Text. The language
    /// arrows call it again after switching tables, so the open panel redraws in the new language.
    /// </summary>
    public void SettingsWindow()
    {

        Opened_Window = true;
        Pause_Game();

        Settings.SetActive(true);
        Credits_Obj.SetActive(false);
        SettingsBtn1_Obj.SetActive(false);
        
        Settings_Window.SetActive(true);

        Settings_Window_Header.text = Window_Text[38];

        SettingsBtn1_Text.text = Window_Text[44];

        Credits_Text.text = Window_Text[43];
        Sound_Toggle.text = Window_Text[39];
        Music_Toggle.text = Window_Text[40];
        Language_Toggle.text = Window_Text[41];

        Language_Name.text = Window_Text[0];
        Credits_BtnName.text = Window_Text[42];

        SettingsBtn2_Text.text = Window_Text[45];
    }

    // INVESTMENTS + updating the display
    void InvestmentUpdate()
    {
        // Replaces any stake already placed this turn instead of adding to it, since the old stake
        // is refunded in the same subtraction. Example: with 200 funds and 50 already staked, a
        // new bet of 80 subtracts 80 − 50 = 30, leaving 170 and a stake of 80.
        p_total -= Mathf.RoundToInt(bet) - p_investment;
        p_investment = Mathf.RoundToInt(bet);

        IndicatorTextUpdate();
    }

    public void BetUpdate()
    {
        // With the slider at 7 the bet is 70; Start sets the first bet to 10.
        bet = slider.value * 10;
        Slider_Bet_Display.text = bet.ToString();
    }

    void IndicatorTextUpdate()
    {
        // Rewrites all four counters from the fields. It is called after the changes to totals or
        // stakes.
        p_total_text.text = p_total.ToString();
        o_total_text.text = o_total.ToString();

        p_investment_text.text = p_investment.ToString();
        o_investment_text.text = o_investment.ToString();
    }

    public void Check_Deck_Count()
    {
        // Rebuilds the deck only when card_count is 0. This runs after each player stake is
        // confirmed and at the start of each opponent turn, so an emptied deck is refilled before
        // the next draw.
        if (card_count == 0)
        {
            // The last face-up card of the old deck is hidden so the fresh pile starts with no
            // card shown.
            if (Current_Card.activeSelf == true )
            {
                Current_Card.SetActive(false);
            }
            Deck_Obj.SetActive(true);
            PlayCards();
            // After the rebuild card_count is 24, the size Create_Deck produces.
            card_count = deck.Count;
        }
    }

    // Deck processing + animation (+Deck count)
    public static List<string> Create_Deck()
    {
        // Builds the 24-card pile in sorted order: 8 "0", 8 "1", 4 "2" and 4 "minus". With payouts
        // of 1×, 2×, 3× and 0× the stake, the average return is (8·1 + 8·2 + 4·3 + 4·0) / 24 = 1.5
        // times the stake.
        List<string> temp_deck = new List<string>();
        
        for(int i = 0; i < 8; i++)
        {
            temp_deck.Add("0");
        }

        for (int i = 8; i < 16; i++)
        {
            temp_deck.Add("1");
        }

        for (int i = 16; i < 20; i++)
        {
            temp_deck.Add("2");
        }

        for (int i = 20; i < 24; i++)
        {
            temp_deck.Add("minus");
        }
        return temp_deck;
    }

    /// <summary>
    /// Plays the shuffle sound, replaces deck with a new sorted pile and shuffles it in place.
    /// card_count is left for the caller to update.
    /// </summary>
    public void PlayCards()
    {
        Shuffle_Sound();
        deck = Create_Deck();
        Shuffle<string>(deck);
    }

    /// <summary>
    /// Fisher–Yates shuffle: for n from the list size down to 2, it swaps a random index in [0, n)
    /// into position n − 1, so every ordering has the same chance.
    /// </summary>
    void Shuffle<T> (List <T> list)
    {
        System.Random rnd = new System.Random();

        int n = list.Count;
        while (n > 1)
        {
            int k = rnd.Next(n);
            n--;
            T temp = list[k];
            list[k] = list[n];
            list [n] = temp;
        }
    }

    /// <summary>
    /// Serves both sides: the player presses the deck button and the opponent coroutine calls it
    /// directly. It takes the card at the end of deck, shows its face after a short delay, writes
    /// the payout into Win and the result text, removes the card, and opens the results window half
    /// a second later.
    /// </summary>
    public void Deal_Card()
    {
        // Blocks a player draw with no stake. Only the player is checked here; the opponent places
        // its stake in Opponent_Turn before calling this.
        if (stage == GameStage.PLAYERTURN && p_investment <= 0)
        {
            Opened_Window = true;
            Window.SetActive(true);
            Window_Button_1_Obj.SetActive(false);
            InvestmentSlider.SetActive(false);

            WindowHeader.text = "";
            WindowSubHeader.text = Window_Text[28]; // "Please make an investment";
            WindowResults.text = "";
            WindowHint.text = Window_Text[29]; // "Hint: press 'Invest' button to make an investmnet";
            WindowButton1.text = "";
            WindowButton2.text = Window_Text[22];
            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_2.onClick.RemoveAllListeners();

        }
        else
        {
            // One card a stake: the deck stays disabled until the next player turn, so a second
            // press before the results window can neither deal again nor draw from an empty deck.
            Deck_Btn.interactable = false;

            // The last element is treated as the top of the pile, so RemoveAt below drops it
            // without shifting the rest.
            string card_val = deck[deck.Count - 1];

            Debug.Log("Card " + card_val);

            // Every face except the drawn one is hidden at once, and the matching face appears
            // through Card_Deal_Delay.
            foreach (GameObject card in card_face)
            {
                if (card.name == card_val)
                {
                    StartCoroutine(Card_Deal_Delay(card));
                }
                else if (card.name != card_val)
                {
                    card.SetActive(false);
                }
            }

            // Each card sets Win for the side on turn: "0" returns the stake, "1" the stake plus
            // an equal bonus, "2" the stake plus double, and "minus" nothing. A stake of 30 gives
            // 30, 60, 90 and 0.
            if (card_val == "0")
            {
                if (stage == GameStage.PLAYERTURN)
                {
                    Win = p_investment;
                    WindowResults.text = Window_Text[13] + p_investment.ToString();

                    WindowHint.text = Window_Text[16];
                }

                else if (stage == GameStage.ENEMYTURN)
                {
                    Win = o_investment;
                    WindowResults.text = Window_Text[13] + o_investment.ToString();

                    WindowHint.text = Window_Text[20];
                }

            }

            if (card_val == "1")
            {
                if (stage == GameStage.PLAYERTURN)
                {
                    Win = p_investment * 2;
                    // The text shows stake plus bonus, for example "Total: 30 + 30" for a stake of
                    // 30.
                    WindowResults.text = Window_Text[13] + p_investment.ToString() + " + " + p_investment.ToString();

                    WindowHint.text = Window_Text[15];
                }
                else if (stage == GameStage.ENEMYTURN)
                {
                    Win = o_investment * 2;
                    WindowResults.text = Window_Text[13] + o_investment.ToString() + " + " + o_investment.ToString();

                    WindowHint.text = Window_Text[19];
                }
            }

            if (card_val == "2")
            {
                if (stage == GameStage.PLAYERTURN)
                {
                    Win = p_investment * 3;
                    WindowResults.text = Window_Text[13] + p_investment.ToString() + " + " + (2 * p_investment).ToString();

                    WindowHint.text = Window_Text[14];
                }
                else if (stage == GameStage.ENEMYTURN)
                {
                    Win = o_investment * 3;
                    WindowResults.text = Window_Text[13] + o_investment.ToString() + " + " + (2 * o_investment).ToString();

                    WindowHint.text = Window_Text[18];
                }
            }

            if (card_val == "minus")
            {
                Win = 0;
                if (stage == GameStage.PLAYERTURN)
                {
                    WindowResults.text = Window_Text[13] + 0.ToString();

                    WindowHint.text = Window_Text[17];
                }
                else if (stage == GameStage.ENEMYTURN)
                {
                    WindowResults.text = Window_Text[13] + 0.ToString();

                    WindowHint.text = Window_Text[21];
                }
            }

            deck.RemoveAt(deck.Count - 1);
            card_count = deck.Count;

            // Hiding the deck object shows the pile as empty until Check_Deck_Count rebuilds it.
            if (card_count == 0)
            {
                Deck_Obj.SetActive(false);
            }

            // The delay lets the card face, shown 0.2 s after the draw, appear before the results
            // window.
            StartCoroutine(Results_Delay());
        }    
    }

    /// <summary>
    /// Hides the previous card, waits 0.2 s of scaled time, then shows the new face and records it
    /// as Current_Card.
    /// </summary>
    IEnumerator Card_Deal_Delay(GameObject card)
    {
        if (Current_Card != null)
        {
            Current_Card.SetActive(false);
        }
        
        yield return new WaitForSeconds(0.2f);
        card.SetActive(true);

        Current_Card = card;
    }

    // Switching turns + screen updates
    public void Switch_Turn()
    {
        // Called from Win_Add after a payout. The 1 000 000 goal is checked here only for the side
        // that just played, so a side can win or lose only at the end of its own turn.
        if (stage == GameStage.PLAYERTURN)
        {
            //Deducting debt if won and has loan
            if (p_total >= 1000000 && Got_Loan == true)
            {
                // The debt is taken before the win is granted: 1 000 100 with a loan drops to 999
                // 850, and the match goes on.
                p_total -= 250;
                IndicatorTextUpdate();
                Got_Loan = false;

                //Window notifying about the deducted loan
                Window.SetActive(true);
                Window_Button_1_Obj.SetActive(false);
                InvestmentSlider.SetActive(false);

                WindowHeader.text = "";
                WindowSubHeader.text = Window_Text[46]; //The bank has collected your 250 debt
                WindowResults.text = "";
                WindowHint.text = "";
                WindowButton1.text = "";
                WindowButton2.text = Window_Text[22];
                Window_Button_1.onClick.RemoveAllListeners();
                Window_Button_2.onClick.RemoveAllListeners();
                Window_Button_2.onClick.AddListener(UnPause_Game);

                // If the goal still holds, Game_Won below overwrites this notice's text and
                // listeners in the same window, and time stays paused until New_Game.
                Pause_Game();

                if (p_total >= 1000000)
                {
                    stage = GameStage.WON;
                    Game_Won();
                }
                else
                {
                    // Under the goal once the debt is paid: the turn passes on as usual, and the
                    // opponent's turn waits for the notice's OK.
                    stage = GameStage.ENEMYTURN;
                    Enemy_Turn();
                }

            }
            else if (p_total >= 1000000)
            {
                stage = GameStage.WON;
                Game_Won();
            }

            else
            {
                stage = GameStage.ENEMYTURN;
                Enemy_Turn();
            }
        }
        else if (stage == GameStage.ENEMYTURN)
        {
            //Deducting debt if won and has loan
            if (o_total >= 1000000 && Opponent_Got_Loan == true)
            {
                // Mirrors the player branch: the opponent's debt is collected first, and the match
                // goes on if that leaves it under 1 000 000.
                o_total -= 250;
                IndicatorTextUpdate();
                Opponent_Got_Loan = false;

                //Window notifying about the deducted loan
                Window.SetActive(true);
                Window_Button_1_Obj.SetActive(false);
                InvestmentSlider.SetActive(false);

                WindowHeader.text = "";
                WindowSubHeader.text = Window_Text[47]; //"The bank has collected opponents 250 debt";
                WindowResults.text = "";
                WindowHint.text = "";
                WindowButton1.text = "";
                WindowButton2.text = Window_Text[22];
                Window_Button_1.onClick.RemoveAllListeners();
                Window_Button_2.onClick.RemoveAllListeners();
                Window_Button_2.onClick.AddListener(UnPause_Game);

                Pause_Game();

                if (o_total >= 1000000)
                {
                    stage = GameStage.LOST;
                    Game_Lost();
                }
                else
                {
                    stage = GameStage.PLAYERTURN;
                    Player_Turn();
                }

            }
            else if (o_total >= 1000000)
            {
                stage = GameStage.LOST;
                Game_Lost();
            }

            else
            {
                stage = GameStage.PLAYERTURN;
                Player_Turn();
            }
        }
    }

    // Checking if player has opened any active windows
    public void Check_Window_Closed()
    {
        // Only clears Opened_Window; it hides no window.
        Opened_Window = false;
    }

    // Get/Return Bank loan + updating the layout

    public void Get_Loan()
    {
        // Serves both sides, chosen by stage. For the player it adds 250, swaps the Loan button
        // for the Return button and raises the slider limit: with 10 funds the limit goes from 0
        // to 260 / 20 = 13 steps, a bet of up to 130.
        if (stage == GameStage.PLAYERTURN)
        {
            p_total += 250;

            Loan_Button.SetActive(false);
            Return_Loan_Button.SetActive(true);

            IndicatorTextUpdate();

            Got_Loan = true;

            Slider_Bet_Display.text = bet.ToString();
            slider.maxValue = Mathf.FloorToInt(p_total / 20);
        }

        if (stage == GameStage.ENEMYTURN)
        {
            // For the opponent, a notice with OK only is shown, and Opponent_Turn hides it again
            // after one second.
            o_total += 250;
            IndicatorTextUpdate();

            Opponent_Got_Loan = true;

            Opened_Window = true;
            Window.SetActive(true);
            Window_Button_1_Obj.SetActive(false);
            InvestmentSlider.SetActive(false);

            WindowHeader.text = "";
            WindowSubHeader.text = Window_Text[36]; // Opponent took 250 loan from the bank
            WindowResults.text = "";
            WindowHint.text = "";
            WindowButton1.text = "";
            WindowButton2.text = Window_Text[22];
            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_1.onClick.AddListener(InvestmentUpdate);
            Window_Button_1.onClick.AddListener(Check_Deck_Count);

            Window_Button_2.onClick.RemoveAllListeners();
        }
    }

    public void Return_Loan()
    {
        if (stage == GameStage.PLAYERTURN)
        {
            // The 260 floor is the 250 debt plus the minimum stake of 10. Above it the debt is
            // paid, the Loan button comes back and the slider limit is recomputed from the lower
            // total.
            if (p_total < 260)
            {
                Opened_Window = true;
                Window.SetActive(true);
                Window_Button_1_Obj.SetActive(false);
                InvestmentSlider.SetActive(false);

                WindowHeader.text = "";
                WindowSubHeader.text = Window_Text[32]; // Not enough to return (together with minimum investmnet required)
                WindowResults.text = "";
                WindowHint.text = Window_Text[33]; // Can return later when there are enough funds
                WindowButton1.text = "";
                WindowButton2.text = Window_Text[22];
                Window_Button_1.onClick.RemoveAllListeners();
                Window_Button_2.onClick.RemoveAllListeners();
            }
            else
            {
                p_total -= 250;

                Loan_Button.SetActive(true);
                Return_Loan_Button.SetActive(false);

                IndicatorTextUpdate();

                Got_Loan = false;

                Slider_Bet_Display.text = bet.ToString();
                slider.maxValue = Mathf.FloorToInt(p_total / 20);
            }
        }

        if (stage == GameStage.ENEMYTURN)
        {
            // This path does no funds check of its own. Opponent_Turn calls it only when the
            // opponent holds 500 or more.
            o_total -= 250;
            IndicatorTextUpdate();

            Opponent_Got_Loan = false;

            Opened_Window = true;
            Window.SetActive(true);
            Window_Button_1_Obj.SetActive(false);
            InvestmentSlider.SetActive(false);

            WindowHeader.text = "";
            WindowSubHeader.text = Window_Text[37]; //"Opponent payed his 250 debt.";
            WindowResults.text = "";
            WindowHint.text = "";
            WindowButton1.text = "";
            WindowButton2.text = Window_Text[22]; //"Ok";
            Window_Button_1.onClick.RemoveAllListeners();
            Window_Button_1.onClick.AddListener(InvestmentUpdate);
            Window_Button_1.onClick.AddListener(Check_Deck_Count);

            Window_Button_2.onClick.RemoveAllListeners();
        }

    }


    // All actions after choosing a card (Score count, player switching, etc)
    IEnumerator Results_Delay()
    {
        // Waits half a second of scaled time, then opens the results window.
        yield return new WaitForSeconds(0.5f);
        ResultsWindow();
    }

    /// <summary>
    /// Credits Win only to the side on turn; for the player it also resets the stake, the bet and
    /// the slider. Ruin is checked for both sides before the goal: a side under 20 that already
    /// holds a loan can neither stake the minimum of 10 nor borrow, so the match ends. Otherwise
    /// Switch_Turn checks 1 000 000 and passes the turn.
    /// </summary>
    public void Win_Add()
    {
        if (stage == GameStage.PLAYERTURN)
        {
            p_total += Win;
            p_investment = 0;
            bet = 10;
            IndicatorTextUpdate();

            slider.maxValue = Mathf.FloorToInt(p_total / 20);
            slider.value = slider.minValue;
        }

        if (stage == GameStage.ENEMYTURN)
        {
            o_total += Win;
            o_investment = 0;
            IndicatorTextUpdate();
        }

        if (p_total < 20 && Got_Loan == true)
        {
            stage = GameStage.LOST;
            Game_Lost();
        }
        else if (o_total < 20 && Opponent_Got_Loan == true)
        {
            stage = GameStage.WON;
            Game_Won();
        }
        else
        {
            Switch_Turn();
        } 
        // The coins sound plays after the turn change on each OK, including when the match has
        // just ended.
        Coins_Sound();
    }

    // Opponent's turn
    IEnumerator Opponent_Turn()
    {
        // Runs the whole computer turn with waits of scaled time, so it stops while the game is
        // paused. The order is: refill the deck if empty, borrow when under 20 without a loan or
        // repay when at 500 or more with one, stake, animate the deck, draw, and open the results
        // window that hands the turn back through Win_Add.
        Check_Deck_Count();
        yield return new WaitForSeconds(0.5f);

        //Opponent takes the loan if it has funds lower than min investement

        if (o_total < 20 && Opponent_Got_Loan == false)
        {
            Get_Loan();
            yield return new WaitForSeconds(1.0f);
            Window.SetActive(false);
        }
        else if (Opponent_Got_Loan == true && o_total >= 500)
        {
            Return_Loan();
            yield return new WaitForSeconds(1.0f);
            Window.SetActive(false);
        }

        // The stake is a random multiple of 10 below about half the funds. The integer form of
        // Random.Range excludes its upper bound, so with 250 funds o_total / 20 is 12 and the
        // stake is 10 to 110.
        o_investment = Random.Range(1, Mathf.FloorToInt(o_total / 20)) * 10;
        o_total -= o_investment;
        IndicatorTextUpdate();

        Debug.Log("O_Investment = " + o_investment);
        yield return new WaitForSeconds(0.5f);

        // Swapping the deck sprite for 0.2 s imitates a press of the deck button, which stays
        // disabled during this turn.
        Deck_Btn.image.sprite = Deck_Image_Pressed;

        Deal_Sound();
        yield return new WaitForSeconds(0.2f);

        Deck_Btn.image.sprite = Deck_Image;

        Deal_Card();
        yield return new WaitForSeconds(0.5f);
        ResultsWindow();
    }

    //Sound buttonClick

    public void Click_Sound()
    {
        // Each sound method finds the Audio_Manager in the scene on every call and passes it a
        // clip name.
        FindObjectOfType<Audio_Manager>().Play("Click");
    }

    public void Shuffle_Sound()
    {
        FindObjectOfType<Audio_Manager>().Play("Shuffle");
    }

    public void Coins_Sound()
    {
        FindObjectOfType<Audio_Manager>().Play("Coins");
    }

    public void Deal_Sound()
    {
        FindObjectOfType<Audio_Manager>().Play("Deal");
    }

    public void SaveGameData()
    {
        // Hands the whole controller to SaveSystem.
        SaveSystem.SaveData(this);
    }

    public void LoadGameData()
    {
        // Without saved data the English table is used. Otherwise, a saved sound or music flag of
        // true sets the matching slider to 0, and the saved language label is matched against
        // index 0 of each table.
        GameData data = SaveSystem.LoadData();
        if (data == null)
        {
            Window_Text = languages[0];

        }
        else
        {
            if (data.sound == true)
            {
                Sound_Slider.value = 0f;
            }

            if (data.music == true)
            {
                Music_Slider.value = 0f;
            }

            for(int i = 0; i < languages.Length; i++)
            {
                if(data.language == languages[i][0])
                {
                    Window_Text = languages[i];
                }
            }
        }
        // Runs in both cases so the button sprites match whichever table was chosen.
        Button_Language_Check();
    }

    /// <summary>
    /// Language_Name's text serves as the cursor into languages, and at the first table the method
    /// returns without change. Otherwise it finds the current label, moves one table back, redraws
    /// the settings window and updates the buttons. Because the first-table check comes first, i −
    /// 1 is never negative.
    /// </summary>
    public void Language_Scroll_Left()
    {
        if (Language_Name.text == languages[0][0])
        {
            return;
        }
        else
        {
            for (int i = 0; i < languages.Length; i++)
            {
                if (Language_Name.text == languages[i][0])
                {
                    Language_Name.text = languages[i - 1][0];
                    Window_Text = languages[i - 1];
                    SettingsWindow();
                    break;
                }
            }
        }
        Button_Language_Check();

    }

    /// <summary>
    /// Mirror of Language_Scroll_Left: the last-table check comes first, so i + 1 stays within
    /// languages.
    /// </summary>
    public void Language_Scroll_Right()
    {
        if (Language_Name.text == languages[languages.Length - 1][0])
        {
            return;
        }
        else
        {
            for (int i = 0; i < languages.Length; i++)
            {
                if (Language_Name.text == languages[i][0])
                {
                    Language_Name.text = languages[i + 1][0];
                    Window_Text = languages[i + 1];
                    SettingsWindow();
                    break;
                }
            }
        }
        Button_Language_Check();
    }

    /// <summary>
    /// Chooses the sprite array by comparing Window_Text[0] with the three table labels, then
    /// applies the normal, pressed and disabled sprites to each button.
    /// </summary>
    void Button_Language_Check()
    {
        if(Window_Text[0] == "Eng")
        {
            Button_Image = eng_buttons;
        }
        if (Window_Text[0] == "Рус")
        {
            Button_Image = rus_buttons;
        }
        if (Window_Text[0] == "Укр")
        {
            Button_Image = ukr_buttons;
        }

        //Invest
        Invest_Btn.image.sprite = Button_Image[0];
        // SpriteState is a struct, so a copy is edited and assigned back; changing a field of the
        // returned value would not reach the button.
        SpriteState invest_state = Invest_Btn.spriteState;
        invest_state.pressedSprite = Button_Image[1];
        invest_state.disabledSprite = Button_Image[2];
        Invest_Btn.spriteState = invest_state;

        //Take Loan
        Loan_Btn.image.sprite = Button_Image[3];
        SpriteState take_state = Loan_Btn.spriteState;
        take_state.pressedSprite = Button_Image[4];
        take_state.disabledSprite = Button_Image[5];
        Loan_Btn.spriteState = take_state;

        //Return Loan
        Return_Loan_Btn.image.sprite = Button_Image[6];
        SpriteState return_state = Return_Loan_Btn.spriteState;
        return_state.pressedSprite = Button_Image[7];
        return_state.disabledSprite = Button_Image[8];
        Return_Loan_Btn.spriteState = return_state;
    }
}    
