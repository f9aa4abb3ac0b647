/*
 * Each test rebuilds the scene through Game_Scene.Start and plays it by command words, with Do
 * failing the test on any command that does not answer. Where a draw, a total or the opening turn
 * would be random, a test writes the controller's fields directly before the command that reads
 * them. Because the scene, the controller and the data path are process-wide, tests run one at a
 * time, and each gets its own temporary settings folder that lasts the whole test, so a second
 * start within one test sees what the first saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that the start builds through its controls, as a user does. Where chance would
/// decide, the tests set what the game reads: the top card, a total, whose turn it is.
/// </summary>
public class Game_Tests : IDisposable
{
    /// <summary>
    /// xUnit creates a class instance per test, so each test gets a new empty folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Reads the latest controller each time, so it follows a restart.
    /// </summary>
    Game_Controller c => Game_Scene.Controller;

    public Game_Tests()
    {
        // persistentDataPath reads this variable on every access, so saves and loads go to this
        // test's folder.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // The command itself is the failure message.
            Assert.True(Game_Scene.Command(command), command);
        }
    }

    void Player_Turn()
    {
        // Engine.Run plays an opponent opening up to its results window; OK then hands the turn
        // over.
        Game_Scene.Start();
        Engine.Run();
        if (c.stage == GameStage.ENEMYTURN)
        {
            Do("ok");
        }
        Assert.Equal(GameStage.PLAYERTURN, c.stage);
    }

    void Stake_And_Draw(int stake, string card)
    {
        Do("invest", "stake " + stake, "confirm");
        // The last deck entry is the card the next draw deals, as the face check in the draw test
        // confirms.
        c.deck[c.deck.Count - 1] = card;
        Do("deck");
    }

    [Fact]
    public void Match_starts_at_250_each_and_an_opponent_start_plays_at_once()
    {
        Game_Scene.Start();
        // Checked before Engine.Run, while only Start has run: the opening side is whichever
        // indicator is lit.
        Assert.Equal(("250", "250"), (c.p_total_text.text, c.o_total_text.text));
        bool opponent = c.stage == GameStage.ENEMYTURN;
        Assert.True(opponent || c.stage == GameStage.PLAYERTURN);
        Assert.Equal(opponent, c.O_Turn_Indicator.activeSelf);
        Assert.Equal(!opponent, c.P_Turn_Indicator.activeSelf);

        Engine.Run();
        Assert.Equal(opponent, c.Window.activeSelf && c.WindowHeader.text == "Results");
    }

    [Fact]
    public void Stake_is_taken_from_the_total_and_a_deck_is_shuffled()
    {
        Player_Turn();
        // A count of zero makes the confirm shuffle a new deck of 24. For 250 the slider tops out
        // at 12 and each step is worth 10, so stake 12 shows 120 and leaves 250 − 120 = 130.
        c.card_count = 0;
        Do("invest");
        Assert.Equal(12, c.slider.maxValue);
        Do("stake 12");
        Assert.Equal("120", c.Slider_Bet_Display.text);
        Do("confirm");
        Assert.Equal((130, "120", 24), (c.p_total, c.p_investment_text.text, c.card_count));
        Assert.False(c.Window.activeSelf);
    }

    [Fact]
    public void Invest_under_20_without_a_loan_points_to_the_bank()
    {
        Player_Turn();
        // Below 20 without a loan the investment window opens without its slider, so confirm stays
        // hidden and does not answer.
        c.p_total = 10;
        Do("invest");
        Assert.Equal(("You don't have enough to make an investment", "Take a loan in the bank."), (c.WindowSubHeader.text, c.WindowHint.text));
        Assert.False(c.InvestmentSlider.activeSelf);
        Assert.False(Game_Scene.Command("confirm"));
    }

    [Fact]
    public void Stake_slider_stays_within_half_the_total_and_moves_back_when_it_falls()
    {
        Player_Turn();
        // After the loan the total is 500 and "stake 99" clamps to 25, shown as 250; returning the
        // loan brings the total back to 250, the maximum falls to 12 and the value is pulled down
        // with it, shown as 120.
        Do("loan", "confirm", "invest", "stake 99");
        Assert.Equal("250", c.Slider_Bet_Display.text);
        Do("ok", "return", "confirm");
        Assert.Equal((12f, "120"), (c.slider.value, c.Slider_Bet_Display.text));
    }

    [Theory]
    [InlineData("0", 250, "Total: 50")]
    [InlineData("1", 300, "Total: 50 + 50")]
    [InlineData("2", 350, "Total: 50 + 100")]
    [InlineData("minus", 200, "Total: 0")]
    public void A_draw_pays_by_its_card_and_OK_passes_the_turn(string card, int total, string results)
    {
        // Stake 5 means 50 taken from 250, leaving 200 until OK pays out: "0" gives back the 50,
        // "1" adds 50 more, "2" adds 100 more, and "minus" pays nothing.
        Player_Turn();
        Stake_And_Draw(5, card);
        Assert.Equal(("Results", results), (c.WindowHeader.text, c.WindowResults.text));
        Assert.True(c.card_face.Single(face => face.activeSelf).name == card);
        Assert.Equal(200, c.p_total);

        Do("ok");
        Assert.Equal((total, GameStage.ENEMYTURN), (c.p_total, c.stage));
    }

    [Fact]
    public void A_draw_without_a_stake_asks_for_one()
    {
        Player_Turn();
        // Without a stake the press deals nothing and keeps the turn.
        int cards = c.card_count;
        Do("deck");
        Assert.Equal("Please make an investment", c.WindowSubHeader.text);
        Assert.Equal((cards, GameStage.PLAYERTURN), (c.card_count, c.stage));
    }

    [Fact]
    public void A_second_press_before_the_results_deals_no_card()
    {
        Player_Turn();
        Do("invest", "confirm");
        int cards = c.card_count;
        // The first press; its results window is still half a second away.
        c.Deck_Btn.onClick.Invoke();
        // The direct Invoke above skips Command's Engine.Run, so the results are still pending and
        // a second press does not answer; after Run exactly one card has gone.
        Assert.False(Game_Scene.Command("deck"));
        Engine.Run();
        Assert.Equal((cards - 1, "Results"), (c.card_count, c.WindowHeader.text));
    }

    [Fact]
    public void A_loan_is_taken_and_returned()
    {
        Player_Turn();
        // The loan adds 250 to 250 and swaps the loan button for the return button.
        Do("loan", "confirm");
        Assert.Equal((500, true), (c.p_total, c.Got_Loan));
        Assert.False(c.Loan_Button.activeSelf);
        Do("return", "confirm");
        Assert.Equal((250, false), (c.p_total, c.Got_Loan));
        Assert.True(c.Loan_Button.activeSelf);
        Assert.False(c.Return_Loan_Button.activeSelf);
    }

    [Fact]
    public void A_return_under_260_says_to_try_later()
    {
        Player_Turn();
        // After the loan, a stake of 25 takes 250 from 500; the 250 left is under 260, so the
        // return is refused and the debt stays.
        Do("loan", "confirm", "invest", "stake 25", "confirm", "return", "confirm");
        Assert.Equal((250, true), (c.p_total, c.Got_Loan));
        Assert.Equal("Try again when you have at least 260.", c.WindowHint.text);
    }

    [Fact]
    public void Opponent_under_20_borrows_plays_and_OK_hands_the_turn_back()
    {
        Player_Turn();
        // At 10 the opponent borrows 250, so its total and stake together come to 10 + 250 = 260.
        c.o_total = 10;
        Stake_And_Draw(1, "0");
        Do("ok");
        Assert.True(c.Opponent_Got_Loan);
        Assert.Equal(260, c.o_total + int.Parse(c.o_investment_text.text));
        Assert.Equal("Results", c.WindowHeader.text);

        Do("ok");
        Assert.Equal(GameStage.PLAYERTURN, c.stage);
        Assert.True(c.Invest_Btn.interactable && c.Deck_Btn.interactable);
    }

    [Theory]
    [InlineData(500, false)]
    [InlineData(490, true)]
    public void Opponent_repays_its_loan_from_500(int total, bool still_owes)
    {
        // At 500 the opponent repays 250, leaving total and stake at 250 together; at 490 it keeps
        // the loan and the 490.
        Player_Turn();
        (c.o_total, c.Opponent_Got_Loan) = (total, true);
        Stake_And_Draw(1, "0");
        Do("ok");
        Assert.Equal(still_owes, c.Opponent_Got_Loan);
        Assert.Equal(still_owes ? total : total - 250, c.o_total + int.Parse(c.o_investment_text.text));
    }

    [Fact]
    public void Deck_is_renewed_once_used_up_with_24_shuffled_cards()
    {
        Player_Turn();
        Do("invest", "confirm");
        // Leaving only the last card means this draw empties the deck and hides it; the OK after
        // the results refills it.
        c.deck.RemoveRange(0, c.deck.Count - 1);
        Do("deck");
        Assert.Equal(0, c.card_count);
        Assert.False(c.Deck_Obj.activeSelf);

        Do("ok");
        Assert.Equal(23, c.card_count);
        Assert.True(c.Deck_Obj.activeSelf);
        string[] deck = c.deck.Append(c.Current_Card.name).ToArray();
        // The 23 still in the deck plus Current_Card are the 24 counted here, eight each of "0"
        // and "1" and four each of "2" and "minus"; differing from Create_Deck's order shows they
        // were shuffled.
        Assert.Equal(new[] { 8, 8, 4, 4 }, new[] { "0", "1", "2", "minus" }.Select(card => deck.Count(d => d == card)));
        Assert.NotEqual(Game_Controller.Create_Deck(), deck);
    }

    [Fact]
    public void Reaching_a_million_wins_after_the_debt_and_New_Game_plays_on()
    {
        Player_Turn();
        Do("loan", "confirm");
        Stake_And_Draw(1, "0");
        // With the stake of 10 returned by the "0" card, 1000240 + 10 = 1000250, and collecting
        // the 250 debt leaves exactly 1000000.
        c.p_total = 1000240;
        Do("ok");
        Assert.Equal((GameStage.WON, 1000000, false), (c.stage, c.p_total, c.Got_Loan));
        Assert.Equal(("VICTORY", "New Game"), (c.WindowHeader.text, c.WindowButton2.text));

        // New Game restarts at 250 with time unpaused, and the opening may again go to the
        // opponent.
        Do("ok");
        Assert.Equal((250, 1f), (c.p_total, Time.timeScale));
        if (c.stage == GameStage.ENEMYTURN)
        {
            Assert.Equal("Results", c.WindowHeader.text);
            Do("ok");
        }
        Stake_And_Draw(1, "0");
        Do("ok");
        Assert.Equal("Results", c.WindowHeader.text);
    }

    [Fact]
    public void Debt_collected_under_the_goal_passes_the_turn_after_its_notice()
    {
        Player_Turn();
        Do("loan", "confirm");
        Stake_And_Draw(1, "0");
        // 1000000 + 10 − 250 = 999760 falls short of a million, so the debt notice shows with time
        // paused and the turn already marked as the opponent's.
        c.p_total = 1000000;
        Do("ok");
        Assert.Equal((GameStage.ENEMYTURN, 0f), (c.stage, Time.timeScale));
        Assert.Equal("The bank has collected your 250 debt", c.WindowSubHeader.text);

        Do("ok");
        Assert.Equal("Results", c.WindowHeader.text);
    }

    [Fact]
    public void Under_20_with_a_loan_loses()
    {
        Player_Turn();
        Do("loan", "confirm");
        Stake_And_Draw(1, "minus");
        // The "minus" card paid nothing, and 10 with a loan outstanding ends the game.
        c.p_total = 10;
        Do("ok");
        Assert.Equal(GameStage.LOST, c.stage);
        Assert.StartsWith("You have lost all your funds", c.WindowSubHeader.text);
    }

    [Fact]
    public void Settings_pause_and_the_arrows_change_language_up_to_the_ends()
    {
        Player_Turn();
        // Settings pause time; Left on the first language changes nothing, and of the three Rights
        // the last finds no further language.
        Do("settings", "left");
        Assert.Equal((0f, "Eng", "Settings"), (Time.timeScale, c.Language_Name.text, c.Settings_Window_Header.text));
        Do("right", "right", "right");
        Assert.Equal(("Укр", "Звук"), (c.Language_Name.text, c.Sound_Toggle.text));
        // The Ukrainian button sprites replace the English ones at once.
        Assert.Same(c.ukr_buttons[0], c.Invest_Btn.image.sprite);
        Do("credits");
        Assert.True(c.Credits_Obj.activeSelf && !c.Settings.activeSelf);
        // After Back then Close, time runs again and later windows use the chosen language.
        Do("back", "close");
        Assert.False(c.Settings_Window.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Do("invest");
        Assert.Equal("Інвестиція", c.WindowHeader.text);
    }

    [Fact]
    public void Settings_saved_on_Close_come_back_at_the_next_start()
    {
        Player_Turn();
        Assert.Same(c.eng_buttons[0], c.Invest_Btn.image.sprite);
        // Right selects Russian and "sound 0" marks sound as muted; Close saves both. The second
        // start builds fresh sliders at 1, and the saved file brings Sound back to 0 while Music
        // stays at 1.
        Do("settings", "right", "sound 0", "close");

        Player_Turn();
        Assert.Same(c.rus_buttons[0], c.Invest_Btn.image.sprite);
        Assert.Equal((0f, 1f), (c.Sound_Slider.value, c.Music_Slider.value));
    }

    [Fact]
    public void Sound_effects_play_at_the_Sound_volume()
    {
        Player_Turn();
        // A Sound setting of 0.5 must reach the Click effect, the only sound the invest press
        // writes to the console.
        Do("settings", "sound 0.5", "close");
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Do("invest");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("Sound Click played at volume 0.5", output.ToString().Trim());
    }
}
