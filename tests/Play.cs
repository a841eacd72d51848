using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the program does: a fresh world with the program's scenes.
/// </summary>
public static class Play
{
    /// <summary>A fresh world, no saves, MainMenu loaded and its menu shown.</summary>
    public static void Menu()
    {
        Engine.Reset();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.es3"))
            File.Delete(file);
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Run(4f);
    }

    /// <summary>Holds the stick this way for the time given, then lets go and lets the player settle.</summary>
    public static void Walk(float x, float seconds)
    {
        Engine.Hold("MoveHorizontal", new Vector2(x, 0));
        Engine.Run(seconds);
        Engine.Hold("MoveHorizontal", Vector2.zero);
        Engine.Run(0.3f);
    }

    /// <summary>From a fresh menu into level1 with a new game in the slot; returns the player.</summary>
    public static actorObject NewGame(int slot = 1)
    {
        Menu();
        Program.StartSlot(slot);
        return GameController.Instance.ActivePlayer;
    }
}
