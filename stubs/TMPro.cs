// A plain stand-in for the engine's text package: texts and an input field.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
        public TMP_InputValidator inputValidator;

        /// <summary>
        /// Engine's own: a key typed at the end of the text. A validator, as in the engine's field,
        /// writes the text itself, and a key it answers with 0 is dropped.
        /// </summary>
        public void Type(char ch)
        {
            if (inputValidator == null)
            {
                text += ch;
                return;
            }
            var (t, pos) = (text, text.Length);
            if (inputValidator.Validate(ref t, ref pos, ch) != 0)
                text = t;
        }
    }
}
