using UnityEngine;

public class OffsetMover : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public float verticalScrollSpeed ;
    // Renderer of the water
    private Renderer rend;

    void Start()
    {
        // Store reference to Water plane's renderer
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        //Scroll the water horizontally
        //Set the x and y offset according to time and scrollSpeed
        float offsetX = Time.time * scrollSpeed;
        // Offsets keep growing with Time.time. With speed 0.5, the offset is 5 after 10 s, which a
        // Repeat-wrapped texture shows the same as 0.
        float offsetY = Time.time * verticalScrollSpeed;

        //Set the value to x and y of the material's offset
        rend.material.mainTextureOffset = new Vector2(offsetX, offsetY);
    }

  
}
