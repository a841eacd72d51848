using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so the component does no per-frame work.
/// </summary>
public class intro_script : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    public void Testttt()
    {
    

    }




}
