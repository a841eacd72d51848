using UnityEngine;

/// <summary>
/// Only writes a fixed line to the Unity console.
/// </summary>
public class intro_screen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    public void AAATest()
    {
        Debug.Log("hjeeu");

    }




}
