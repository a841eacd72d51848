using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to store all user data, this is the object that is saved
/// </summary>
public class GameData
{

    /// <summary>
    /// Active chapter index 0 =- Chap 1 etc
    /// </summary>
    public int ActiveChapterIndex = 0;

    /// <summary>
    /// How long the player session has been (from player prefs)
    /// </summary>
    public float PlayTime;
    /// <summary>
    /// Counters for the current save. They start at zero for new data.
    /// </summary>
    public int NumberOfDeath = 0;
    public int NumberOfTotemGhostResets = 0;
    public int NumberOfGhostsCreated = 0;
    public Vector3 PlayerPosition;
    /// <summary>
    /// the slots, to store info on which chapter has been completed, for now slot 0 = Chapter 1, 1= chapter2 and so on
    /// </summary>
    public List<GameChapter> SlotChapters = new List<GameChapter>();
    /// <summary>
    /// The default scene is used when no other is stored.
    /// </summary>
    public string SceneToLoad = "level1";
    public GameChapter ActiveChapter;
    /// <summary>
    /// This holds a scene object reference, so it is not plain data.
    /// </summary>
    public GameObject SaveTotem;
}
