/*
 * Builds a number of the form (123) 456-7890 one digit at a time. Non-digits return the null
 * character. For a digit, the current text length decides where it goes and which bracket, space
 * or dash comes with it. The digit is always appended at the end, whatever the caret was, and pos
 * is set to the new text length.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// 入力を (123) 456-7890 の形に整える入力チェック
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // 数字以外は受け付けない
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            int length = text.Length;

            // The loop visits every case from 0 up to the text length, but only the case equal to
            // the length appends, so the last case visited decides both the text and pos. With 14
            // or more characters no case matches the length: nothing is appended, pos ends at 14
            // from case 13, and the digit is still returned.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                        {
                            // Empty text: typing 5 gives "(5" and pos 2, the caret just after the
                            // digit.
                            text = "(" + ch;
                        }
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 3;
                        break;
                    case 3:
                        if (i == length)
                        {
                            // Third digit: "(12" plus 3 becomes "(123) ", so the closing bracket
                            // and the space are added at once and pos jumps to 6.
                            text = text + ch + ") ";
                        }
                        pos = 6;
                        break;
                    case 4:
                        if (i == length)
                        {
                            // Lengths 4 and 5 supply whatever part of ") " is missing before the
                            // digit, e.g. "(123" plus 4 gives "(123) 4".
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
                            text += ch;
                        }
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                        {
                            // Sixth digit: "(123) 45" (8 characters) plus 6 becomes "(123) 456-",
                            // pos 10.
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
                            text += ch;
                        }
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                        {
                            text += ch;
                        }
                        // The tenth digit completes "(123) 456-7890", 14 characters long.
                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
}
