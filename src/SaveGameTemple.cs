/*
 * Save point: SaveGame deactivates every SaveGame-tagged temple, this one included, then activates
 * this one, records its scene as SceneToLoad and saves with its name as the totem id. StartActive
 * shows a temple as already active without saving.
 */
using NaughtyAttributes;
using UnityEngine;

public class SaveGameTemple : MonoBehaviour
{
    public GameObject CamTrigger;
    public GameObject FXObjects;
    public ItemActivator Activator;
    private Animator anim;
    private bool active;

    [Button("GenerateUniqueName", EButtonEnableMode.Always)]
    void GenerateName()
    {

        // The name comes from the x,y position, so two temples at the same x and y get the same
        // name.
        this.gameObject.name = "SaveGameTemple_" + (new Vector2(transform.position.x,transform.position.y)).ToString();
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        
    }

    public void Deactivate()
    {
        // Only an active temple reacts, so inactive ones don't rearm their activator.
        if (!active)
            return;

        active = false;
        Activator.ReactivateStickyActivator();
        anim.SetTrigger("deactivate");
    }
    
    public void SaveGame()
    {
        var SaveGameComponents = GameObject.FindGameObjectsWithTag("SaveGame");
        foreach (var _gameObject in SaveGameComponents)
        {
            // This temple is in the list too; if it was active, it deactivates before being
            // activated below.
            if (_gameObject.GetComponent<SaveGameTemple>() != null)
                _gameObject.GetComponent<SaveGameTemple>().Deactivate();
            
        }
        
        active = true;
        anim.SetTrigger("activating");
        Singleton<GameController>.Instance.SceneToLoad = gameObject.scene.name;
        Singleton<SaveGameData>.Instance.SaveData( this.gameObject.name );
        
        
    }
    
    public void ShowGameSavedMessage()
    {
        Singleton<CanvasHelper>.Instance.ShowMessage("Game Saved");
    }

    public void StartActive()
    {
        // May run before Start, so the Animator is fetched here.
        if (anim == null)
            anim = GetComponent<Animator>();
        
        active = true;
        anim.SetBool("active", true);
        Activator.SilentStartActive();
    }

    public void ShakeController(float _motorLevel)
    {
        Singleton<GameController>.Instance.ShakeController(_motorLevel, true);
    }

    public void StopShakeController()
    {
        Singleton<GameController>.Instance.ShakeController(0, false);
    }
}
