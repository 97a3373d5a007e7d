/*
 * Checks numeric text box input in two stages. While typing, ValidateInputText removes the
 * selected span from the current text and passes each typed character to ValidateInputCharacter.
 * Each character is checked at a caret that advances as characters are accepted, and the whole
 * input is rejected at the first character that fails. When input is complete,
 * ValidateCompleteInput builds a regex from the settings twice. The anchored version decides
 * validity. The unanchored version extracts the first matching span of the text. The decimal
 * separator comes from the current culture, and exponents are recognised by e or E.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.Resources.Controls
{
    internal class TextBoxNumericValidator
    {
        private static readonly string OptionalSignSection = "[-+]?";
        private static readonly string Integer = @"\d+";
        private static readonly string IntegerSection = @"\d*";
        /// <summary>
        /// Read once, when the type is first used, whereas IndexOfDecimalSeparator reads the
        /// culture again on every call.
        /// </summary>
        private static readonly string NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        /// <summary>
        /// The separator is escaped and made optional: for "." this gives (\.?).
        /// </summary>
        private static readonly string DecimalPointSection = @"(\" + NumberDecimalSeparator + "?)";
        private static readonly string FractionalSectionAtLostFocus = @"(\d+)";
        private static readonly string ExponentBase = "[eE]";
        private static readonly string ExponentSectionAtLostFocus = $"({ExponentBase}[-+]?" + @"\d+)?";

        private static Regex RegexLostFocusValid(TextBoxNumericSettings textBoxNumericSettings)
        {
            return GetRegexString(true, textBoxNumericSettings);
        }

        private static Regex RegexLostFocusSave(TextBoxNumericSettings textBoxNumericSettings)
        {
            return GetRegexString(false, textBoxNumericSettings);
        }

        private static Regex GetRegexString(bool isValidation, TextBoxNumericSettings textBoxNumericSettings)
        {
            return GetRegexString(isValidation, textBoxNumericSettings.IsNegativeNumbersAllowed, textBoxNumericSettings.IsDecimalAllowed, textBoxNumericSettings.IsExponentAllowed);
        }

        /// <summary>
        /// Example with negatives, decimals and exponent allowed, validation on and a "." culture:
        /// ^[-+]?\d*(\.?)(\d+)([eE][-+]?\d+)?$. Because the separator is optional but the fraction
        /// needs at least one digit, "12", ".5" and "-1.5e-3" match, while "5." does not.
        /// </summary>
        private static Regex GetRegexString(bool isValidation, bool isNegativeNumbersAllowed, bool isDecimalAllowed, bool isExponentAllowed)
        {
            string regexStr = string.Empty;

            if (isNegativeNumbersAllowed)
            {
                regexStr += OptionalSignSection;
            }

            if (isDecimalAllowed)
            {
                regexStr += IntegerSection;
                string fractionalSection = FractionalSectionAtLostFocus;


                regexStr += DecimalPointSection + fractionalSection;
            }
            else
            {
                regexStr += Integer;
            }

            if (isExponentAllowed)
            {
                string exponentSection = ExponentSectionAtLostFocus;

                regexStr += exponentSection;
            }

            // Without anchors the pattern matches a substring, which ValidateCompleteInput hands
            // back as the text worth keeping.
            if (isValidation)
            {
                regexStr = "^" + regexStr + "$";
            }

            // ECMAScript mode limits \d to the ASCII digits 0-9.
            return new Regex(regexStr, RegexOptions.ECMAScript);
        }

        private static bool IsCaretAtStart(int caretIndex)
        {
            return 0 == caretIndex;
        }

        /// <summary>
        /// Also true when the caret sits directly after the separator. For "1.5" the separator is
        /// at 1, so caret 1 or 2 is true, which keeps an exponent from being typed right after the
        /// separator.
        /// </summary>
        private static bool IsCaretBeforeFirstDecimal(string text, int caretIndex)
        {
            return HasDecimalSeparator(text) && (caretIndex <= (IndexOfDecimalSeparator(text) + 1));
        }

        /// <summary>
        /// Text with no digits counts as "caret before the first digit", so an exponent cannot be
        /// typed into it.
        /// </summary>
        private static bool IsCaretBeforeFirstDigit(string text, int caretIndex)
        {
            Regex digitsRgx = new Regex(@"[0-9]");
            Match m = digitsRgx.Match(text);

            if (!m.Success)
            {
                return true;
            }

            return caretIndex <= m.Index;
        }


        /// <summary>
        /// Looks only at the first character.
        /// </summary>
        private static bool IsSignPresentAtStart(string text)
        {
            return (text.Length > 0) && IsSignPresent(text.Substring(0, 1));
        }

        /// <summary>
        /// True when any sign appears from the e/E onward, not just directly after it.
        /// </summary>
        private static bool IsSignPresentInExponent(string text)
        {
            return HasExponent(text) && IsSignPresent(text.Substring(IndexOfExponent(text)));
        }

        private static bool HasDecimalSeparator(string text)
        {
            return 0 <= IndexOfDecimalSeparator(text);
        }

        private static bool HasExponent(string text)
        {
            return 0 <= IndexOfExponent(text);
        }

        /// <summary>
        /// True only when the caret is directly after the e/E.
        /// </summary>
        private static bool IsCaretFirstInExponent(string text, int caretIndex)
        {
            return HasExponent(text) && (caretIndex == (IndexOfExponent(text) + 1));
        }

        /// <summary>
        /// Example "1e-5", with the sign at 2: caret 1 or 3 gives true, caret 2 gives false. An
        /// exponent can therefore be typed only exactly where an existing later sign starts.
        /// </summary>
        private static bool IsCaretBeforeOrAfterButNotAtNonLeadingSign(string text, int caretIndex)
        {
            return HasNonLeadingSign(text) && ((caretIndex < IndexOfNonLeadingSign(text)) || ((caretIndex >= (IndexOfNonLeadingSign(text) + 1))));
        }

        private static bool HasNonLeadingSign(string text)
        {
            return -1 < IndexOfNonLeadingSign(text);
        }

        /// <summary>
        /// A sign at position 0 is skipped. The index of the next sign is mapped back into the full
        /// text, and -1 is returned when there is none.
        /// </summary>
        private static int IndexOfNonLeadingSign(string text)
        {
            string stringToCheck = text;
            int indexBase = 0;

            if (IsSignPresentAtStart(text))
            {
                stringToCheck = text.Substring(1);
                indexBase = 1;
            }

            if (IsSignPresent(stringToCheck))
            {
                return IndexOfSign(stringToCheck) + indexBase;
            }

            return -1;
        }

        private static bool IsSignPresent(string text)
        {
            return (-1 < IndexOfSign(text));
        }

        private static int IndexOfSign(string text)
        {
            Regex signsRgx = new Regex(@"[+-]");
            Match m = signsRgx.Match(text);

            if (!m.Success)
            {
                return -1;
            }

            return m.Index;
        }

        /// <summary>
        /// Ordinal search for the culture's separator string.
        /// </summary>
        private static int IndexOfDecimalSeparator(string strNumber)
        {
            return strNumber.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
        }

        private static int IndexOfExponent(string strNumber)
        {
            Regex exponentRgx = new Regex(ExponentBase);
            Match m = exponentRgx.Match(strNumber);

            if (!m.Success)
            {
                return -1;
            }

            return m.Index;
        }


        /// <summary>
        /// Counts the characters between the separator and the first e/E, or the end of the text.
        /// Example "1.234e5" with a maximum of 2: the fraction is "234", and 3 &gt; 2 gives true.
        /// </summary>
        private static bool HasMoreThanMaxDecimals(string strNumber, int maxNumberOfDigitsAfterDecimal)
        {
            if (-1 >= IndexOfDecimalSeparator(strNumber))
            {
                return false;
            }

            string strFracAndMaybeExp = strNumber.Substring(IndexOfDecimalSeparator(strNumber) + 1);
            int expIndex = IndexOfExponent(strFracAndMaybeExp);
            string strFrac = -1 == expIndex ? strFracAndMaybeExp : strFracAndMaybeExp.Substring(0, expIndex);
            return (-1 < maxNumberOfDigitsAfterDecimal) && strFrac.Length > maxNumberOfDigitsAfterDecimal;
        }

        /// <summary>
        /// The selected span is removed first because typed text replaces it. The characters are
        /// then inserted at CaretIndex.
        /// </summary>
        internal static bool ValidateInputText(string inputText, TextBoxPropertyValues textBoxPropertyValues, TextBoxNumericSettings textBoxNumericSettings)
        {
            string originalTextBoxText = textBoxPropertyValues.Text;

            if (textBoxPropertyValues.SelectionLength > 0)
            {
                originalTextBoxText = originalTextBoxText.Remove(textBoxPropertyValues.SelectionStart, textBoxPropertyValues.SelectionLength);
            }

            return ValidateInputCharacters(inputText, originalTextBoxText, textBoxPropertyValues.CaretIndex, textBoxNumericSettings);
        }

        /// <summary>
        /// Each accepted character is inserted and the caret advanced, so later characters are
        /// judged against the text as it would look. Pasting "1e5" into an empty box checks '1' at
        /// 0 in "", then 'e' at 1 in "1", then '5' at 2 in "1e".
        /// </summary>
        private static bool ValidateInputCharacters(string inputText, string originalTextWithSelectedRemoved, int caretIndex, TextBoxNumericSettings textBoxNumericSettings)
        {
            string txtInput = inputText;

            for (int i = 0; i < txtInput.Length; i++)
            {
                char currentCharacter = txtInput[i];

                if (ValidateInputCharacter(currentCharacter, originalTextWithSelectedRemoved, caretIndex, textBoxNumericSettings))
                {
                    string charStr = currentCharacter.ToString();
                    originalTextWithSelectedRemoved = originalTextWithSelectedRemoved.Insert(caretIndex, charStr);
                    caretIndex++;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        private static bool ValidateInputCharacter(char inputCharacter, string originalTextWithSelectedRemoved, int caretIndex, TextBoxNumericSettings textBoxNumericSettings)
        {
            string inputCharacterStr = inputCharacter.ToString();

            // Line breaks are accepted without any further checks.
            if (new Regex(@"[\r\n]").IsMatch(inputCharacterStr))
            {
                return true;
            }

            // Anything outside digits, e/E, '.', ',' and signs is rejected outright.
            Regex numbersDecimalsComasSignsRgx = new Regex(@"[0-9eE.,+-]");

            if (!numbersDecimalsComasSignsRgx.IsMatch(inputCharacterStr))
            {
                return false;
            }

            // The text with this character inserted. Only the fractional-digit count below uses
            // it.
            string textIfInch = originalTextWithSelectedRemoved.Insert(caretIndex, inputCharacterStr);

            // Decimal point or comma
            if (new Regex(@"[,.]").IsMatch(inputCharacterStr))
            {
                // Both '.' and ',' pass the whitelist, but only the culture's separator is
                // accepted.
                if (inputCharacterStr != NumberDecimalSeparator)
                {
                    return false;
                }

                if (!textBoxNumericSettings.IsDecimalAllowed)
                {
                    return false;
                }

                // A second separator is rejected wherever the caret is, even inside the exponent.
                if (HasDecimalSeparator(originalTextWithSelectedRemoved))
                {
                    return false;
                }
            }

            // Sign
            if (new Regex(@"[-+]").IsMatch(inputCharacterStr))
            {
                // Signs may go only at position 0 or directly after e/E.
                if (!(IsCaretAtStart(caretIndex) || IsCaretFirstInExponent(originalTextWithSelectedRemoved, caretIndex)))
                {
                    return false;
                }

                // A leading sign needs negatives to be allowed and no sign already at the start.
                // An exponent sign is not affected by IsNegativeNumbersAllowed.
                if (IsCaretAtStart(caretIndex) && IsSignPresentAtStart(originalTextWithSelectedRemoved) || IsCaretAtStart(caretIndex) && !textBoxNumericSettings.IsNegativeNumbersAllowed)
                {
                    return false;
                }
            }

            // Exponent
            if (new Regex(ExponentBase).IsMatch(inputCharacterStr))
            {
                if (!textBoxNumericSettings.IsExponentAllowed || HasExponent(originalTextWithSelectedRemoved))
                {
                    return false;
                }

                // Rejected when the caret is before or just after the separator, or before the
                // first digit. It is also rejected when a later sign exists and the caret is not
                // exactly at it.
                if (IsCaretBeforeFirstDecimal(originalTextWithSelectedRemoved, caretIndex) || IsCaretBeforeFirstDigit(originalTextWithSelectedRemoved, caretIndex) || IsCaretBeforeOrAfterButNotAtNonLeadingSign(originalTextWithSelectedRemoved, caretIndex))
                {
                    return false;
                }
            }

            // Exponent and sign
            if ((IsCaretAtStart(caretIndex) && IsSignPresentAtStart(originalTextWithSelectedRemoved)) || (IsCaretFirstInExponent(originalTextWithSelectedRemoved, caretIndex) && IsSignPresentInExponent(originalTextWithSelectedRemoved)))
            {
                // This applies to every character, not only signs. Nothing may be typed before an
                // existing leading sign, or directly after e/E once a sign follows the exponent.
                return false;
            }

            // Only applies when decimals are allowed, and uses the text with the character already
            // inserted.
            if (textBoxNumericSettings.IsDecimalAllowed && HasMoreThanMaxDecimals(textIfInch, textBoxNumericSettings.MaxNumberOfDigitsAfterDecimal))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns whether the whole text matches the settings. longestValidText receives the first
        /// match of the unanchored pattern, which may be empty. Example, integers only: "12abc"
        /// gives false with "12".
        /// </summary>
        internal static bool ValidateCompleteInput(string text, TextBoxNumericSettings textBoxNumericSettings, out string longestValidText)
        {
            Regex validationRegex = RegexLostFocusValid(textBoxNumericSettings);
            Regex longestValidRegex = RegexLostFocusSave(textBoxNumericSettings);

            return IsTextValid(validationRegex, longestValidRegex, text, out longestValidText);
        }

        /// <summary>
        /// The out value is always assigned, even when the text is invalid. Empty or
        /// whitespace-only text is always invalid.
        /// </summary>
        private static bool IsTextValid(Regex rgxValid, Regex rgxSave, string text, out string longestValidSubstr)
        {
            longestValidSubstr = rgxSave.Match(text).Value;
            return !string.IsNullOrEmpty(text.Trim()) && rgxValid.IsMatch(text);
        }
    }
}
