/*
 * Accepts only digit keys and formats a phone number as it grows, adding the brackets, space and
 * dash itself. Only the case whose index equals the current text length changes text. The loop
 * still visits every case up to that length, and each case sets pos, so the last case reached
 * decides where the caret ends.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Validates a string representing a phone number.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Returns 0 to reject the key and ch to accept it; the new text and caret position reach
        /// the caller through the ref parameters.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            // Trace from empty text: 1 gives "(1", 2 and 3 give "(123) ", 4 to 6 give "(123)
            // 456-", and 7, 8, 9, 0 give "(123) 456-7890" with the caret at 14.
            int length = text.Length;

            // i runs from 0 to length inclusive, so for 14 characters or more the caret is left at
            // 14 by case 13.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                        {
                            text = "(" + ch;
                        }
                        pos = 2;
                        break;

                    case 1:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 2;
                        break;

                    case 2:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 3;
                        break;

                    case 3:
                        if (i == length)
                        {
                            text = text + ch + ") ";
                        }
                        pos = 6;
                        break;

                    // Cases 4, 5 and 9 add a separator that is missing before the digit, e.g. text
                    // "(123" becomes "(123) 4".
                    case 4:
                        if (i == length)
                        {
                            text = text + ") " + ch;
                        }
                        pos = 7;
                        break;

                    case 5:
                        if (i == length)
                        {
                            text = text + " " + ch;
                        }
                        pos = 7;
                        break;

                    case 6:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 7;
                        break;

                    case 7:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 8;
                        break;

                    case 8:
                        if (i == length)
                        {
                            text = text + ch + "-";
                        }
                        pos = 10;
                        break;

                    case 9:
                        if (i == length)
                        {
                            text = text + "-" + ch;
                        }
                        pos = 11;
                        break;

                    case 10:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 11;
                        break;

                    case 11:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 12;
                        break;

                    case 12:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 13;
                        break;

                    case 13:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 14;
                        break;

                    // Indexes of 14 or more change neither text nor pos, yet ch is still returned
                    // below.
                    default:
                        break;
                }
            }

            return ch;
        }
    }
}
