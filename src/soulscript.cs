/*
 * Trigger whose parent has an actorObject. Touching an object tagged TotemSoul calls
 * GetTotemPlayerReceiveSoul on the GameController.
 */
using UnityEngine;

public class soulscript : MonoBehaviour
{
    private actorObject _player;

    

    void Awake()
    {
        _player = GetComponentInParent<actorObject>();
    }

    // Update is called once per frame
    void Update()
    {
           
    }

    void OnTriggerEnter2D(Collider2D Col)
    {
        if (_player == null) return;

        if (Col.tag == "TotemSoul")
        {
            GameController.Instance.GetTotemPlayerReceiveSoul();
        }
    }
    
}
