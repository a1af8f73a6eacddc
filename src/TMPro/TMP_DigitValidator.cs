namespace TMPro
{
    /// <summary>
    /// Validates a string representing a number.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Accepts only ASCII 0 to 9, appends it and moves the caret past it; returning 0 rejects
            // the key.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }
}
