// Stand-in for Febucci Text Animator: a typewriter that types its TextMesh Pro text over time and makes it disappear on request.
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using Febucci.UI.Core.Parsing;

namespace Febucci.UI.Core.Parsing
{
    public static class RichTextParser
    {
        // Characters that TextMesh Pro shows: everything outside <...> tags.
        public static int CountVisibleCharacters(string text)
        {
            int count = 0;
            bool inTag = false;
            foreach (char c in text)
            {
                if (c == '<')
                {
                    inTag = true;
                }
                else if (c == '>' && inTag)
                {
                    inTag = false;
                }
                else if (!inTag)
                {
                    count++;
                }
            }
            return count;
        }
    }
}

namespace Febucci.UI.Core
{
    // Watches the sibling TMP_Text: new text is typed one character per waitForNormalChars seconds of scaled time.
    public abstract class TAnimPlayerBase : MonoBehaviour
    {
        private const int AllVisible = 99999;

        public float waitForNormalChars = 0.03f;
        public UnityEvent onTextShowed = new UnityEvent();
        public UnityEvent onTextDisappeared = new UnityEvent();

        private TMP_Text textComponent;
        private string shownText = "";
        private int characterCount;
        private float visible;
        private bool typing;
        private bool disappearing;

        protected void Awake()
        {
            textComponent = GetComponent<TMP_Text>();
        }

        protected void Update()
        {
            string current = textComponent.text ?? "";
            if (current != shownText)
            {
                shownText = current;
                characterCount = RichTextParser.CountVisibleCharacters(current);
                visible = 0f;
                disappearing = false;
                typing = characterCount > 0;
                textComponent.maxVisibleCharacters = typing ? 0 : AllVisible;
            }

            if (typing)
            {
                visible += Time.deltaTime / waitForNormalChars;
                if (visible >= characterCount)
                {
                    typing = false;
                    textComponent.maxVisibleCharacters = AllVisible;
                    onTextShowed.Invoke();
                }
                else
                {
                    textComponent.maxVisibleCharacters = (int)visible;
                }
            }
            else if (disappearing)
            {
                visible -= Time.deltaTime / waitForNormalChars;
                if (visible <= 0f)
                {
                    // The text is cleared at the end, so the same text written again is typed again.
                    disappearing = false;
                    textComponent.text = "";
                    shownText = "";
                    textComponent.maxVisibleCharacters = AllVisible;
                    onTextDisappeared.Invoke();
                }
                else
                {
                    textComponent.maxVisibleCharacters = Mathf.CeilToInt(visible);
                }
            }
        }

        // Hides the shown characters one by one, last first, then clears the text and raises onTextDisappeared.
        public void StartDisappearingText()
        {
            typing = false;
            disappearing = true;
            visible = Mathf.Min(textComponent.maxVisibleCharacters, characterCount);
        }
    }
}

namespace Febucci.UI
{
    public class TextAnimatorPlayer : Core.TAnimPlayerBase
    {
    }
}
