/*
 * Shows a summary of one save slot in a menu. On start it builds a file name from SlotNum and, if
 * that file exists, loads its stored game data into a SaveGameData component on the same object.
 * It then writes a localized title with chapter, play time and a count of taken totems; otherwise
 * it shows an empty placeholder. Erasing deletes the file and runs the same load again, so the
 * slot switches to its empty look.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SaveSlot : MonoBehaviour
{
	public Button btnErase;

	public int SlotNum;

	public TextMeshProUGUI txtTitle;

	public Image imgChapter;

	public GameObject Empty;

	[SerializeField]
	static SaveGameData _data;


	// Start is called before the first frame update
	void Start()
	{
		LoadSlotData();
	}

	void LoadSlotData()
	{
		// For SlotNum 2 this gives SaveFile2.es3, the same name EraseGameSlot builds.
		string slotName = "SaveFile" + SlotNum.ToString() + ".es3";
		_data = GetComponent<SaveGameData>();

		if (ES3.FileExists(slotName))
		{
            txtTitle.gameObject.SetActive(true);
            imgChapter.gameObject.SetActive(true);
			Empty.SetActive(false);
		
			ES3File file = new ES3File(slotName);

			if (file.KeyExists("SaveGameData"))
			{
				// If the key is absent, _data keeps whatever values the component already held.
				file.LoadInto("SaveGameData", _data);
			}

			TimeSpan time = TimeSpan.FromSeconds(_data.PlayTime);

			float souls = 0;
			// Adds one for each TotemsTaken entry across all chapters.
			foreach(var d in _data.chapterDatas)
			{
				foreach(var piece in d.TotemsTaken)
				{
					souls++;
				}
			}

			var chapter = Resources.Load("Chapters/" + _data.ActiveChapterObjName) as GameChapter;
            if (chapter == null)
            {
                txtTitle.text = "Prologue";
            }
            else
			{
                // Hours are counted separately so they don't wrap at a day; for example, 93784
                // seconds prints as 26:03:04.
                txtTitle.text = string.Format("{0} {1}: {2}\n<size=60%>{3}: {4} - {5}: {6}",
                    Singleton<LocManager>.Instance.getKeyVal("lt_chapterText"),
                    _data.ActiveChapterIndex + 1,
                    Singleton<LocManager>.Instance.getKeyVal(chapter.ChapterTitle),
                    Singleton<LocManager>.Instance.getKeyVal("lt_time_played"), 
                    ((int)time.TotalHours).ToString("00") + time.ToString("':'mm':'ss"), 
                    Singleton<LocManager>.Instance.getKeyVal("lt_rescuedsouls"), 
                    souls.ToString()
                    );
            }
			

			// Empties the in-memory copy of the file's keys after its data has been read.
			file.Clear(); 

            btnErase.onClick.AddListener(EraseGameSlot);
		}
		else
		{
			//empty
			var nav = GetComponent<Button>().navigation;
			// Navigation is a struct, so it is copied, edited and then reassigned to take effect.
			nav.selectOnLeft = null;
			GetComponent<Button>().navigation = nav;

			btnErase.gameObject.SetActive(false);
            txtTitle.gameObject.SetActive(false);
            imgChapter.gameObject.SetActive(false);
			Empty.SetActive(true);
		}


	}

    public void EraseGameSlot()
    {
        string slotName = "SaveFile" + SlotNum.ToString() + ".es3";
        if (ES3.FileExists(slotName))
        {
            ES3.DeleteFile(slotName);
        }

        // The file is gone, so this takes the empty branch and hides the title and erase button.
        LoadSlotData();

        // Keeps selection on this slot once its erase button is hidden.
        EventSystem.current.SetSelectedGameObject(this.gameObject);

    }

	void OnClick()
	{
	}
}
