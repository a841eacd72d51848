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
    public static void Main()
    {
        Engine.Reset();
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
            float arg = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f;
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
                Console.WriteLine("commands: slot N, right S, left S, jump, use, menu, wait S, quit");
                break;
        }
    }

    /// <summary>
    /// Clicks slot N's button on the main menu; the decoration animation's event then starts the
    /// game, and the loader loads the level.
    /// </summary>
    public static void StartSlot(int n)
    {
        foreach (SaveSlot slot in UnityEngine.Object.FindObjectsOfType<SaveSlot>())
        {
            if (slot.SlotNum == n)
                slot.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }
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
