using UnityEngine;
using DG.Tweening; // for using dotween
public class inntro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Writes "test" to the console when called.
    /// </summary>
    public void  TesttttINtroooo()
    {
        Debug.Log("test");
    }
}
