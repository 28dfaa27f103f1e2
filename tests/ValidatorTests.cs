/*
 * Tests TextMeshPro input validators by typing characters one at a time and checking the text.
 */
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ValidatorTests
{
    /// <summary>
    /// Text and caret persist across calls, so each key lands where the validator left the caret.
    /// </summary>
    static string Type(TMP_InputValidator validator, string keys)
    {
        string text = "";
        int pos = 0;
        foreach (char ch in keys)
        {
            string before = text;
            char accepted = validator.Validate(ref text, ref pos, ch);
            // Zero means the key was rejected, so any edit the validator made to text is undone.
            if (accepted == 0) text = before;
        }
        return text;
    }

    [Fact]
    public void PhoneNumberIsFormattedAsDigitsAreTyped()
    {
        Assert.Equal("(123) 456-7890", Type(new TMP_PhoneNumberValidator(), "1234567890"));
        // Digits past the tenth are dropped, leaving the same formatted number as ten digits.
        Assert.Equal("(123) 456-7890", Type(new TMP_PhoneNumberValidator(), "12345678901234"));
    }

    [Fact]
    public void DigitValidatorKeepsDigitsOnly()
    {
        var validator = new TMP_DigitValidator();
        string text = "";
        int pos = 0;
        foreach (char ch in "4a2-") validator.Validate(ref text, ref pos, ch);  // as TMP_InputField: the validator writes the text
        Assert.Equal("42", text);
        // The caret sits right after "42".
        Assert.Equal(2, pos);
    }
}
