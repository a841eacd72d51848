/*
 * Owns two overlay texts: Write methods look the key up in LocManager and set the text, Erase
 * methods start the TextAnimatorPlayer's disappearing animation. Start clears both texts and
 * caches the players, so Erase needs Start to have run.
 */
using UnityEngine;
using TMPro;
using Febucci.UI;
using Febucci.UI.Core;

public class OverlayTextManager : Singleton<OverlayTextManager>
{
    [SerializeField]
    private TextMeshProUGUI TextRight;
    private TextAnimatorPlayer TextRightPlayer;
    
    [SerializeField]
    private TextMeshProUGUI TextEvil;
    private TextAnimatorPlayer TextEvilPlayer;
    
    // Start is called before the first frame update
    void Start()
    {
        TextRight.text = "";
        TextRightPlayer = TextRight.GetComponent<TextAnimatorPlayer>();

         TextEvil.text = "";
         TextEvilPlayer = TextEvil.GetComponent<TextAnimatorPlayer>();
    }

    public void WriteTextEvil(string _text)
    {
        // An unknown key gives null from getKeyVal, which is assigned as is.
        TextEvil.text =  LocManager.Instance.getKeyVal(_text);
    }
    
     public void EraseTextEvil()
    {
        TextEvilPlayer.StartDisappearingText();
    }
    
    public void WriteTextRight(string _text)
    {
        TextRight.text = LocManager.Instance.getKeyVal(_text);
    }
    
    public void EraseTextRight()
    {
        TextRightPlayer.StartDisappearingText();
    }
}
