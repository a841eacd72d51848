using UnityEngine;

public class EM_Grass : MonoBehaviour
{
    public Vector2 WindMovement = new Vector2(2, 0);
    public float WindDensity = 0.3f;
    public float WindStrenght = 0.1f;
    /// <summary>
    /// Renderer.material gives each sprite its own material instance.
    /// </summary>
    private Material material;
    public bool UpdateSettings = false;

    // Start is called before the first frame update
    void Start ()
    {
        UpdateWindSettings();
    }

    // Update is called once per frame
    void Update ()
    {
        if (UpdateSettings)
        {
            // Cleared first so ticking the flag in the Inspector applies values once.
            UpdateSettings = false;
            UpdateWindSettings();
        }
    }

    /// <summary>
    /// Names must match the shader properties, including "Strenght".
    /// </summary>
    public void UpdateWindSettings()
    {
        // Get sprite renderer
        material = GetComponent<SpriteRenderer>().material;

        // Update Wind Movement
        material.SetVector("_Wind_Movement", WindMovement);

        // Update Wind Density
        material.SetFloat("_Wind_Density", WindDensity);

        // Update Wind Strenght
        material.SetFloat("_Wind_Strenght", WindStrenght);
    }
}
