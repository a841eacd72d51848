// Stand-in for TextMesh Pro (TMPro): text components that keep text, colour, alpha, size and visible character count.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private int m_maxVisibleCharacters = 99999;

        /// <summary>
        /// Setting text only stores it here, whereas TextMesh Pro also parses the markup and
        /// rebuilds the mesh.
        /// </summary>
        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
