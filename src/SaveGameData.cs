/*
 * Holds one save slot's progress and moves it between GameController and an ES3 file named
 * SaveFile<slot>.es3. LoadData points ES3 at the slot's file and either builds fresh data and
 * writes it, or loads the saved fields into this object and copies them to GameController.
 * SaveData copies them back from GameController and writes the file. Chapter progress lives in
 * chapterDatas, with ActiveChapterIndex chosen by SetChapter, and AddTakenTotem records collected
 * totems and checks per-chapter colour achievements.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class SaveGameData : Singleton<SaveGameData>
{
    /// <summary>
    /// One entry per chapter seen so far, matched by ChapterNum rather than by list position.
    /// </summary>
    [SerializeField] public List<ChapterData> chapterDatas;

    public int ActiveChapterIndex;
    public string ActiveChapterObjName;

    public float PlayTime;
    public int NumberOfDeath;
    public int NumberOfTotemGhostResets;
    public int NumberOfGhostsCreated;
    public Vector3 PlayerPosition;
    public string SceneToLoad = "level1";
    public string SaveTotem;
    public string GameplayMusic = "";
    public string Soundscape = "";
    
    



    #region SerializedData
    
    [System.Serializable]
    public class ChapterData
    {
        public int ChapterNum;
        public List<string> TotemsTaken;
    }
    
    
    // Set values for serialization
    public void SetValue(int index, ChapterData subClass)
    {
        // Replaces an existing entry; an index outside the list throws
        // ArgumentOutOfRangeException, as List indexing does.
        chapterDatas[index] = subClass;
    }

    // Get values for serialization
    public ChapterData GetValue(int index)
    {
        return chapterDatas[index];
    }
    
    #endregion
    
    public void SetChapter(GameChapter cData)
    {
        // Stored so LoadData can reload this chapter asset from the Resources path "Chapters/"
        // plus this name.
        ActiveChapterObjName = cData.name;
        
        // notFound stays true only when no entry has this ChapterID; in that case a new entry is
        // appended.
        bool notFound = true;
        // The loop has no break, so if several entries share the ID, the last one becomes active.
        for (var index = 0; index < chapterDatas.Count; index++)
        {
            if (chapterDatas[index].ChapterNum == cData.ChapterID)
            {
                notFound = false;
                ActiveChapterIndex = index;
            }
        }

        if (notFound)
        {
            ChapterData TempData = new ChapterData()
            {
                ChapterNum = cData.ChapterID,
                TotemsTaken = new List<string>()
            };
            chapterDatas.Add(TempData);
            ActiveChapterIndex = chapterDatas.Count - 1;
        }


    }

    public string LoadData(int SlotLoaded)
    {
        string Target = "SaveFile"+ SlotLoaded .ToString()+ ".es3";
        // ES3.KeyExists and LoadInto below take no path and use this default, so it must be set
        // first.
        ES3Settings.defaultSettings.path = Target; 
        
        
        if (!ES3.FileExists(Target))
        {
            //this save does not exist! errr lets do something about this
            PlayerPosition = Singleton<GameController>.Instance.ActivePlayer.transform.position;
            // Fresh slot: chapter entry 0 is added, then SetChapter loads Chapters/1; if that
            // asset's ChapterID is 0 it reuses the entry, otherwise a second entry is appended and
            // becomes active.
            ActiveChapterIndex = 0;
            SceneToLoad = "level1";
            
            ChapterData TempData = new ChapterData();
            TempData.ChapterNum = 0;
            TempData.TotemsTaken = new List<string>();
            chapterDatas.Add(TempData);
            
            GameChapter cData = Resources.Load("Chapters/1") as GameChapter;

            SetChapter(cData);
            
            // SaveEmptyData builds its path from GameController.SlotLoaded, not from SlotLoaded
            // here, so the two must match for the file to land in the loaded slot.
            SaveEmptyData();
        }
        else
        {
            if (ES3.KeyExists("SaveGameData"))
            {
                // Without the key, the fields keep their current values, which are then copied to
                // GameController.
                ES3.LoadInto("SaveGameData",this);
            }

            Singleton<GameController>.Instance.PlayTime = PlayTime;
            
            // Rebuilds the active chapter from the asset name SetChapter stored; PlayerPosition is
            // loaded but not copied here.
            Singleton<GameController>.Instance.ActiveGameChapter = Resources.Load("Chapters/" + ActiveChapterObjName) as GameChapter; 
            
            Singleton<GameController>.Instance.NumberOfDeath = NumberOfDeath;
            Singleton<GameController>.Instance.NumberOfTotemGhostResets = NumberOfTotemGhostResets;
            Singleton<GameController>.Instance.NumberOfGhostsCreated = NumberOfGhostsCreated;
            Singleton<GameController>.Instance.SceneToLoad = SceneToLoad;
            Singleton<GameController>.Instance.MainMusicGameplay = GameplayMusic;
            Singleton<GameController>.Instance.Soundscape = Soundscape;
        }
        
        // "level1" for a fresh slot, otherwise the saved scene.
        return SceneToLoad;
    }
    
    public void SaveEmptyData() //create a fresh, empty save file
    {
        
        string Target = "SaveFile" + Singleton<GameController>.Instance.SlotLoaded.ToString() + ".es3";
        ES3Settings.defaultSettings.path = Target;
        
        ES3.Save<SaveGameData>("SaveGameData", this);
        
    }
   
    

    public void SaveData( string _SaveTotem)
    {
        string Target = "SaveFile"+  Singleton<GameController>.Instance.SlotLoaded.ToString()+ ".es3";
        ES3Settings.defaultSettings.path = Target; 
        
        PlayTime = Singleton<GameController>.Instance.PlayTime;
        NumberOfDeath = Singleton<GameController>.Instance.NumberOfDeath;
        NumberOfTotemGhostResets = Singleton<GameController>.Instance.NumberOfTotemGhostResets;
        NumberOfGhostsCreated = Singleton<GameController>.Instance.NumberOfGhostsCreated;
        PlayerPosition = Singleton<GameController>.Instance.ActivePlayer.transform.position;
        SceneToLoad = Singleton<GameController>.Instance.SceneToLoad;
        GameplayMusic = Singleton<GameController>.Instance.MainMusicGameplay;
        Soundscape = Singleton<GameController>.Instance.Soundscape;
        
        // A null totem keeps the previously saved SaveTotem.
        if (_SaveTotem != null)
            SaveTotem = _SaveTotem;

        ES3.Save<SaveGameData>("SaveGameData", this);
    }

    public void ResetData()
    {
    }

    public void AddTakenTotem(string Totem) {
        chapterDatas[ActiveChapterIndex].TotemsTaken.Add(Totem);
        
        // Totem strings are ';'-separated with the colour as the second field, e.g. "T7;Gold"; a
        // string with fewer than two fields throws IndexOutOfRangeException.
        string Colour = Totem.Split(';')[1];
        int colourCount = 0;
        // Counts this chapter's totems of the same colour, including the one just added, and
        // duplicates count every time. For example, two Gold entries plus this one give
        // colourCount = 3.
        foreach (var _Totem in chapterDatas[ActiveChapterIndex].TotemsTaken)
        {
            var split_Totem = _Totem.Split(';');
            if (split_Totem[1] == Colour)
            {
                colourCount += 1;
            }       
        }
    
        int Chapter = chapterDatas[ActiveChapterIndex].ChapterNum;
        
        // Fires only when the count equals the chapter's total exactly: with ChapterNum 0 and a
        // Gold total of 3, the third Gold totem sets CHAPTER1_ALL_GOLDEN_SOULS. Other colours
        // check nothing.
        switch (Colour) 
        {
           case "Gold":
               if (Singleton<GameController>.Instance.TotemsCountPerChapter[Chapter].CHAPTER_ALL_GOLDEN_SOULS == colourCount)
                    Singleton<GameController>.Instance.SetAchievementCompleted("CHAPTER" +(Chapter + 1) +"_ALL_GOLDEN_SOULS");
               break;
           case "Red":
               if (Singleton<GameController>.Instance.TotemsCountPerChapter[Chapter].CHAPTER_ALL_HARD_SOULS == colourCount)
                   Singleton<GameController>.Instance.SetAchievementCompleted("CHAPTER" +(Chapter + 1)  +"_ALL_HARD_SOULS");
               break;
            case "Blue":
                if (Singleton<GameController>.Instance.TotemsCountPerChapter[Chapter].CHAPTER_ALL_HIDDEN_SOULS == colourCount)
                    Singleton<GameController>.Instance.SetAchievementCompleted("CHAPTER" +(Chapter + 1)  +"_ALL_HIDDEN_SOULS");
                break;
            case "Green":
                if (Singleton<GameController>.Instance.TotemsCountPerChapter[Chapter].CHAPTER_ALL_EASY_SOULS == colourCount)
                    Singleton<GameController>.Instance.SetAchievementCompleted("CHAPTER" +(Chapter + 1)  +"_ALL_EASY_SOULS");
                break;
        } 


        Debug.Log(Chapter + " | " +
                  Colour + " | " +
                  colourCount);
    }

    /// <summary>
    /// Returns the live list, so changes made by the caller alter the save data.
    /// </summary>
    public List<string> GetTotemsThisChapter()
    {
        return chapterDatas[ActiveChapterIndex].TotemsTaken;
    }
    
    public int GetTotaltotems()
    {
        // Counts every entry in every chapter, duplicates included.
        var total = 0;
        foreach (var chapterData in chapterDatas)
        {
            foreach (var _Totem in chapterData.TotemsTaken)
            {
                total += 1;     
            }
        }

        return total;
    }
}
