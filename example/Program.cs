using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads MainMenu and turns typed lines
/// into what a player does, printing the scene, the game state and the player's position after each.
/// </summary>
public static class Program
{
    const string Usage = "commands: slot N, right S, left S, jump, use, menu, wait S, quit";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Run(4f);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null && !Engine.QuitRequested)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            float arg = 1f;
            if (words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arg))
                Console.WriteLine(Usage);
            else
                Do(words[0], arg);
            Console.WriteLine(Status());
        }
    }

    /// <summary>One typed command, run through the frames it takes.</summary>
    public static void Do(string command, float arg)
    {
        switch (command)
        {
            case "slot":
                StartSlot((int)arg);
                break;
            case "right":
            case "left":
                Engine.Hold("MoveHorizontal", new Vector2(command == "right" ? 1 : -1, 0));
                Engine.Run(arg);
                Engine.Hold("MoveHorizontal", Vector2.zero);
                Engine.Run(0.5f);
                break;
            case "jump":
            case "use":
            case "menu":
                string action = command == "jump" ? "Jump" : command == "use" ? "Use" : "Menu";
                Engine.Press(action);
                Engine.Tick();
                Engine.Release(action);
                Engine.Run(1f);
                break;
            case "wait":
                Engine.Run(arg);
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    /// <summary>
    /// Clicks slot N's button on the main menu; the decoration animation's event then starts the
    /// game, and the loader loads the level. With no slot N it stays in the menu.
    /// </summary>
    public static void StartSlot(int n)
    {
        SaveSlot slot = Array.Find(UnityEngine.Object.FindObjectsOfType<SaveSlot>(), s => s.SlotNum == n);
        if (slot == null)
        {
            Console.WriteLine(Usage);
            return;
        }
        slot.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.Run(1f);
        CanvasHelperMainMenu.Instance.DecorationAnim.gameObject.SendMessage("LoadScene");
        Engine.Run(7f);
    }

    public static string Status()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameController game = GameController.Instance;
        string state = game == null ? "-" : game.CurrentGameState + (game.gamePaused ? " (paused)" : "");
        string position = player != null ? string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})",
            player.transform.position.x, player.transform.position.y) : "-";
        return string.Format("scene {0} | state {1} | player {2}", SceneManager.GetActiveScene().name, state, position);
    }
}
