/*
 * Accepts only the digits 0 to 9: each is appended to the end of the text and the caret moves one
 * place, while any other character returns the null character and changes nothing.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// 数字だけを受け付ける入力チェック
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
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
