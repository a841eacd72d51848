/*
 * Destroys this object during Awake when any other active object shares its tag.
 */
using UnityEngine;

public class srcHighlander : MonoBehaviour
{
    void Awake()
    {
        if (GameObject.FindGameObjectsWithTag(gameObject.tag).Length > 1)
        {
            Debug.Log("THERE CAN BE ONLY OONNNEEE! (" + gameObject.tag + ")");
            Destroy(gameObject);
        }
    }
}
