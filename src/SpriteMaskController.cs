/*

NOTE ABOUT THIS SCRIPT:
This code has been added as a convenience for people who've modified the default SpriteShaders to include a RendererMask parameter in their Sprite Shaders
This script looks up the cutoff transparency of the current sprite and passes it to the parameter on the shader.
This code runs in the edit mode of Unity, so you can see thte effect of your modified shader directly in your editor, without having to enter play mode.

*/

using UnityEngine;
using UnityEngine.Sprites;

[ExecuteInEditMode]
public class SpriteMaskController : MonoBehaviour
{
    SpriteRenderer m_spriteRenderer;
    Vector4        m_uvs;

    void OnEnable()
    {
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // Writes to sharedMaterial, so every renderer using this material sees the last sprite's
        // inner UVs. Only refreshed on enable, not when the sprite changes.
        m_uvs = DataUtility.GetInnerUV(m_spriteRenderer.sprite);
        m_spriteRenderer.sharedMaterial.SetVector("_CustomUVS", m_uvs);
    }
}
