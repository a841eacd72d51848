/*
 * Sets a material float to 1 when the mouse pointer enters this object's collider and to 0 when it
 * leaves, so the shader can react.
 */
using UnityEngine;

namespace TFHC_Shader_Samples
{
    public class highlightAnimated : MonoBehaviour
    {

        private Material mat;

        // Start is called before the first frame update
        void Start()
        {
            // Uses the renderer's own material instance, so only this object's highlight changes.
            mat = GetComponent<Renderer>().material;
        }

        void OnMouseEnter()
        {
            switchhighlighted(true);
        }

        private void OnMouseExit()
        {
            switchhighlighted(false);
        }

        void switchhighlighted(bool highlighted)
        {
            if (highlighted)
            {
                mat.SetFloat("_Highlighted", 1);
            }
            else
            {
                mat.SetFloat("_Highlighted", 0);
            }
        }
    }
}
