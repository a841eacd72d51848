using UnityEngine;

/// <summary>
/// Base of the managers. Instance is looked up in the loaded scenes when first asked, and again
/// once the object it held is destroyed. Other copies are left alone.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
