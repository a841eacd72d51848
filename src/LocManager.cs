/*
 * Loads a per-language string table from a JSON TextAsset under Resources/Loc and looks up
 * translations by key. Awake reads the language saved in PlayerPrefs and loads the table, and
 * getKeyVal serves every lookup. The two reload methods push translations into each
 * TextMeshProUGUI in the active scene. SetLanguage stores the new code and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;

public class LocManager : Singleton<LocManager>
{


    [System.Serializable]
    public class LocString
    {
        public string term;
        public string definition;
        public string context;
        public string term_plural;
        public string reference;
        public string comment;
    }

    [System.Serializable]
    public class LocStringList
    {
        public LocString[] dictionary;

    }

    /// <summary>
    /// FR, JP, PT and ES each pick their own table; any other value loads the English one.
    /// </summary>
    public string Lang = "EN";
    private TextAsset textJSON;
    public LocStringList LocKeys = new LocStringList();


    void Awake()
    {
        Lang = PlayerPrefs.GetString("Lang", "EN");
        LoadDictionary();
    }

    public void LoadDictionary()
    {
        string txtLocal = "Loc/";

        switch (Lang)
        {
            case "FR":
                textJSON = Resources.Load<TextAsset>(txtLocal + "Altero_French");
                break;
            case "JP":
                textJSON = Resources.Load<TextAsset>(txtLocal + "Altero_Japanese");
                break;
            case "PT":
                textJSON = Resources.Load<TextAsset>(txtLocal + "Altero_Portuguese_BR");
                break;
            case "ES":
                textJSON = Resources.Load<TextAsset>(txtLocal + "Altero_Spanish_MX");
                break;
            case "EN":
            default:
                textJSON = Resources.Load<TextAsset>(txtLocal + "Altero_English");
                break;
        }

        // JsonUtility needs an object at the root, so the file's top-level array is wrapped:
        // [{...}] becomes {"dictionary":[{...}]}, filling LocKeys.dictionary.
        string wrappedJson = string.Format("{0}{1}{2}", "{\"dictionary\":", textJSON.text, "}");

        LocKeys = JsonUtility.FromJson<LocStringList>(wrappedJson);
    }

    public string getLang() {
        return Lang;
    }

    /// <summary>
    /// Linear scan in file order; with duplicate terms the first wins, and an unknown key returns
    /// null.
    /// </summary>
    public string getKeyVal(string key)
    {
        foreach (var item in LocKeys.dictionary)
        {
            if (item.term == key)
                return item.definition;
        }
        return null;
    }

    public void ReloadAllTexts() {
        var roots = new List<GameObject>();
        SceneManager.GetActiveScene().GetRootGameObjects(roots);
        for (int i = 0; i < roots.Count; i++) {
            // Passing true includes inactive objects, so hidden panels are translated too; the
            // GameObject name is the key.
            var textCmpts = roots[i].GetComponentsInChildren<TextMeshProUGUI>(true);
            for (int j = 0; j < textCmpts.Length; j++) {
                var str = getKeyVal(textCmpts[j].name);
                if (str != null) 
                     textCmpts[j].text = str;
            }
        }
    }

    public void ReloadAllTextsMenu() {
        var roots = new List<GameObject>();
        SceneManager.GetActiveScene().GetRootGameObjects(roots);
        for (int i = 0; i < roots.Count; i++) {
            var textCmpts = roots[i].GetComponentsInChildren<TextMeshProUGUI>(true);
            for (int j = 0; j < textCmpts.Length; j++) {
                // The current text is the key, so a text already replaced by its definition
                // changes again only if that definition is itself a term.
                var str = getKeyVal(textCmpts[j].text);
                if (str != null) 
                    textCmpts[j].text = str;
            }
        }
    }

    public void SetLanguage(string _lang) {
        Lang = _lang;
        PlayerPrefs.SetString("Lang", Lang);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); 
    }

}
