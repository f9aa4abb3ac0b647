/*
 * Drives the game from the console: Main boots the scene through Game_Scene.Start, lets game time
 * run, prints, then feeds each non-blank input line to Game_Scene.Command and prints again until
 * input ends. Print reads only the controller's fields and the objects' active flags, so it shows
 * what a player would see after each step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part and no more. It loads the scene, then reads one command a
/// line until the input ends; after each one game time runs on and the screen is printed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game_Scene.Start();
        // Lets whatever Start scheduled, such as an opening opponent turn, play out before the
        // first screen.
        Engine.Run();
        Print();

        string line;
        // ReadLine returns null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are neither echoed nor followed by a screen.
            if (line.Trim() == "")
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            // A rejected command still prints the screen.
            if (!Game_Scene.Command(line))
            {
                Console.WriteLine("(no answer)");
            }
            Print();
        }
    }

    static string Shown(TMPro.TextMeshProUGUI text)
    {
        // Newlines are removed so each text prints on one row.
        return text.text.Replace("\n", "");
    }

    static string Sprite_Of(Button button)
    {
        if (button.interactable)
        {
            return button.image.sprite.name;
        }
        // Build sets no disabled sprite, so unless spriteState is filled elsewhere a disabled
        // button shows its current sprite name with " (disabled)".
        return button.spriteState.disabledSprite != null ? button.spriteState.disabledSprite.name : button.image.sprite.name + " (disabled)";
    }

    static void Print()
    {
        Game_Controller c = Game_Scene.Controller;
        // The player's indicator is checked first; "none" when neither is active.
        string turn = c.P_Turn_Indicator.activeSelf ? "player" : c.O_Turn_Indicator.activeSelf ? "opponent" : "none";
        Console.WriteLine("== Player " + c.p_total_text.text + " (stake " + c.p_investment_text.text + ") | Opponent "
            + c.o_total_text.text + " (stake " + c.o_investment_text.text + ") | turn: " + turn
            + (Time.timeScale == 0 ? " | paused" : ""));

        // The first active face, or none before any draw.
        GameObject face = c.card_face.Find(card => card.activeSelf);
        Console.WriteLine("   card: " + (face == null ? "none" : face.name) + " | cards left: " + c.card_count
            + (c.Deck_Obj.activeSelf ? "" : " (no deck)") + " | buttons: " + Sprite_Of(c.Invest_Btn) + ", "
            + Sprite_Of(c.Loan_Button.activeSelf ? c.Loan_Btn : c.Return_Loan_Btn) + ", " + Sprite_Of(c.Deck_Btn));

        if (c.Window.activeSelf)
        {
            Console.WriteLine("   window: " + Shown(c.WindowHeader) + " | " + Shown(c.WindowSubHeader) + " | "
                + Shown(c.WindowResults) + " | " + Shown(c.WindowHint));
            // The stake line appears only while the slider itself is visible.
            if (c.InvestmentSlider.activeSelf)
            {
                Console.WriteLine("   stake slider: " + c.slider.value + " of " + c.slider.minValue + ".." + c.slider.maxValue
                    + " | stake shown: " + Shown(c.Slider_Bet_Display));
            }
            Console.WriteLine("   buttons: " + (c.Window_Button_1_Obj.activeSelf ? "[confirm: " + Shown(c.WindowButton1) + "] " : "")
                + "[ok: " + Shown(c.WindowButton2) + "]");
        }

        if (c.Settings_Window.activeSelf)
        {
            Console.WriteLine("   settings: " + Shown(c.Settings_Window_Header));
            if (c.Settings.activeSelf)
            {
                Console.WriteLine("   " + Shown(c.Sound_Toggle) + " " + c.Sound_Slider.value + " | " + Shown(c.Music_Toggle) + " "
                    + c.Music_Slider.value + " | " + Shown(c.Language_Toggle) + ": < " + Shown(c.Language_Name) + " > | ["
                    + Shown(c.Credits_BtnName) + "]");
            }
            if (c.Credits_Obj.activeSelf)
            {
                Console.WriteLine("   " + Shown(c.Credits_Text));
            }
            Console.WriteLine("   buttons: " + (c.SettingsBtn1_Obj.activeSelf ? "[back: " + Shown(c.SettingsBtn1_Text) + "] " : "")
                + "[close: " + Shown(c.SettingsBtn2_Text) + "]");
        }
    }
}
