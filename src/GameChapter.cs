/*
 * Asset describing one game chapter: its id, title, starting scene and position, and its FMOD
 * music and soundscape events. SetActiveChapter only toggles a private flag.
 */
using UnityEngine;
using FMODUnity;

[CreateAssetMenu(fileName = "New Chapter", menuName = "Chapter")]
public class GameChapter : ScriptableObject
{
    private bool ActiveChapter = false;
    public int ChapterID;
    public string ChapterTitle;
    public string StartLevelScene;
    public Vector3 StartPosition;

    public EventReference ChapterMusic;
    public EventReference SoundScape;

    GameObject CurrentActiveSavePoint;
 

    public void SetActiveChapter(bool active)
    {
        ActiveChapter = active;
    }
}
