namespace Solrato.Platform20.Common.Expressions
{
    using Microsoft.VisualBasic;
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Class containing all builtin functions for ExpressionEvaluator.
    /// </summary>
    /// <remarks>
    /// All functions should be static. All extension functions should have the following signature:
    /// Public Shared Function ExtensionFunction(ByRef caller As ExpressionEvaluator, ByRef parameterArray As TokenArray) As Token
    /// Where caller is a parameter for the ExpressionEvaluator instance making the calls, allowing the function to
    /// use services such as setVar, getVar, and Evaluate. The parameterArray contains all the parameters submitted
    /// to the function. All functions should return a Token instance on success, and should only throw exceptions
    /// under critical internal failures.
    /// </remarks>
    public static class Functions
    {
        /// <summary>
        /// Average function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, each of which will presumably evaluate to a double.</param>
        /// <returns>The results of compiling an average of the specified numbers.</returns>
        public static Token Average(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // An empty parameter list leaves size at 0, so the result is 0.0 / 0, which is NaN
            // rather than an error token.
            double n;
            double accumulator = 0.0;
            var size = parameterArray.Count;

            // The first token that is not a number ends the call and its error token is returned;
            // the tokens after it are not read.
            foreach (var l_Token in parameterArray)
            {
                if (l_Token.TryGetNumber(out n, caller.NumberFormat))
                {
                    accumulator += n;
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }
            // Every token counts toward size, so the divisor matches the number of values summed,
            // e.g. 2, 4, 9 gives 15 / 3 = 5.
            return new Token(accumulator / size);
        }

        /// <summary>
        /// Concatenate function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">0 or more tokens representing strings</param>
        /// <returns>Concatenated string</returns>
        public static Token Concat(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // The 256 is only the builder's starting capacity; longer results grow it.
            StringBuilder builder = new StringBuilder(256);
            // Dequeue takes each token out of parameterArray, so the array is empty afterwards
            // whenever every token converts to a string.
            while (!parameterArray.IsEmpty())
            {
                Token l_Token = parameterArray.Dequeue();
                if (l_Token.TryGetString(out var str, caller.NumberFormat))
                {
                    builder.Append(str);
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }
            // With no parameters the result is an empty string.
            return new Token(builder.ToString());
        }

        /// <summary>
        /// Takes a decimal value and outputs its hexcode with optional padding.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="parameterArray">Decimal value to be outputted in hexcode</param>
        /// <returns>Token containing string of hex value.</returns>
        public static Token DecToHex(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // The number is read and converted before the parameter count is checked.
            // Convert.ToInt64 rounds to the nearest integer with halves going to the even one, so
            // 2.5 becomes "2" and 3.5 becomes "4".
            double l_Number = parameterArray[0].GetNumber(caller.NumberFormat);
            string result = Convert.ToInt64(l_Number).ToString("X", caller.NumberFormat);
            int charCount;

            // Only the value and an optional width are accepted.
            if (parameterArray.Count > 2)
            {
                return parameterArray.GetTooManyParametersToken(2);
            }

            if (parameterArray.Count == 2)
            {
                charCount = Convert.ToInt32(parameterArray[1].GetNumber(caller.NumberFormat));
                // Sixteen hex digits cover all 64 bits of the long, so a wider pad could not come
                // from this value.
                if (charCount < 1 || charCount > 16) // double technically supports 16-digits = 64-bit
                {
                    return GetInvalidParameterToken(parameterArray, 1);
                }
                // "X" writes a negative long in two's complement as 16 digits with leading Fs,
                // e.g. -256 gives "FFFFFFFFFFFFFF00".
                if (Convert.ToInt64(l_Number) < 0)
                {
                    // Negative numbers: hex results is 16 digits (64-bits) starting with one or more Fs.  Trim off the Fs; pad up from the length of the remainder.
                    int lengthToTrim = result.Length - result.TrimStart('F').Length - 1;
                    // An index at the last character means every digit is F, as for -1, so nothing
                    // is kept and the F padding rebuilds the value.
                    if (lengthToTrim >= result.Length - 1)
                    {
                        result = "";
                    }
                    else if (lengthToTrim >= 0)
                    {
                        // Keeps only what follows the leading Fs; "FFFFFFFFFFFFFF00" leaves "00", and
                        // a width of 4 then gives "FF00".
                        result = result.Substring(lengthToTrim + 1);
                    }
                    // If charCount is shorter than the kept digits, PadLeft leaves the string as
                    // it is and does not truncate it.
                    result = result.PadLeft(charCount, 'F');
                }
                else
                {
                    // Non-negative values are zero-padded, e.g. 26 with width 4 gives "001A".
                    // Without a width parameter the shortest form is returned.
                    result = result.PadLeft(charCount, '0');
                }
            }

            return new Token(result);
        }

        /// <summary>
        /// Given an input string of the form Item&lt;delimiter&gt;Item&lt;delimiter&gt;..., splits the input string by the delimiter, and
        /// returns the Item at the specified index (1-based)
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="parameterArray"></param>
        /// <returns></returns>
        public static Token ExtractItem(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Every delimiter parameter is mapped onto this one character, so a single Split
            // handles any number of delimiters.
            const char REPLACEMENT_DELIMITER = '\0';
            if (!parameterArray[0].TryGetString(out var baseString, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            // The index is 1-based; it is shifted to 0-based below, after the split.
            if (!parameterArray[1].TryGetInteger(out int itemIndex, caller.NumberFormat))
            {
                return parameterArray[1].GetErrorToken();
            }

            // Parameters from index 2 onward are delimiters. With none given, the whole string is
            // item 1.
            for (var delimIndex = 2; delimIndex <= parameterArray.Count - 1; delimIndex++)
            {
                // A delimiter may be several characters long. CompareMethod.Text makes the match
                // case-insensitive.
                if (!parameterArray[delimIndex].TryGetString(out var delimiter, caller.NumberFormat))
                {
                    return parameterArray[delimIndex].GetErrorToken();
                }

                // Replace input string f (e.g., "abc|X|def|Y|g") with "abc|def|g" after evaluating the first tuple: "X". Repeat as guided---"Y" in this case---with subsequent tuples. The 1 in Replace() means “start at the beginning of base string”, and
                // the -1 means "replace until the end of the base string". Notice that we are replacing one delimiter with another here; this means our intermediate base string will still have delimiters in it. We will replace the final_delimiter
                // (delimParam in this case) with null-terminator to avoid pitfalls like StringSplitOptions.RemoveEmptyEntries leading to 'abc X def' becoming 'abc def'.
                baseString = Strings.Replace(baseString, delimiter, REPLACEMENT_DELIMITER.ToString(), 1, -1, CompareMethod.Text);
            }

            // This check guards against a null returned by Strings.Replace.
            if (baseString == null)
            {
                return new Token(ExpressionEvaluatorExceptionType.EvaluationException, "Unexpected error occured while extracting item.");
            }

            // Notice that we are splitting by the REPLACEMENT_DELIMITER rather than the delimiter parameter itself, since at this point
            // all instances of the parameter delimiter have been replaced by the REPLACEMENT_DELIMITER
            string[] delimiterSplitArray = baseString.Split(REPLACEMENT_DELIMITER);
            // Converts the 1-based index to a 0-based one, e.g. "a,b;c" with delimiters "," and
            // ";" and index 2 gives "b".
            itemIndex--;
            // Index 0, negative indexes and indexes past the last item are all reported against
            // the index parameter.
            if (itemIndex < 0 || itemIndex > delimiterSplitArray.GetUpperBound(0))
            {
                return GetInvalidParameterToken(parameterArray, 1);
            }

            // Adjacent delimiters produce empty items, and these keep their positions in the
            // count.
            return new Token(delimiterSplitArray[itemIndex]);
        }

        /// <summary>
        /// Formats a number in engineering notation. Parameters: number, digits after the decimal
        /// point (3 to 15), whether missing digits are indicated, and optionally whether the
        /// current region's format is used.
        /// </summary>
        public static Token FormatToEngineeringFormat(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double number;
            double digitsAfterDecimal;
            bool indicateMissingDigits;
            bool useCurrentRegion = false;
            if (parameterArray.Count > 4)
            {
                return parameterArray.GetTooManyParametersToken(4);
            }

            if (!parameterArray[0].TryGetNumber(out number, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            if (!parameterArray[1].TryGetNumber(out digitsAfterDecimal, caller.NumberFormat))
            {
                return parameterArray[1].GetErrorToken();
            }

            // Conversion.Int rounds down toward negative infinity, so 4.9 becomes 4. The range
            // check below sees the truncated value.
            digitsAfterDecimal = (Conversion.Int(digitsAfterDecimal));
            if (!parameterArray[2].TryGetBoolean(out indicateMissingDigits))
            {
                return parameterArray[2].GetErrorToken();
            }

            // The fourth parameter is optional; without it the invariant format is used.
            if (parameterArray.Count == 4 && !parameterArray[3].TryGetBoolean(out useCurrentRegion))
            {
                return parameterArray[3].GetErrorToken();
            }

            // The range check comes after all the type checks, so a badly typed later parameter is
            // reported before an out-of-range digit count.
            if (digitsAfterDecimal < 3 || digitsAfterDecimal > 15)
            {
                return GetInvalidParameterToken(parameterArray, 1);
            }

            // Invariant formatting is the default so that output does not depend on the machine's
            // regional settings.
            NumberFormatInfo numberInfo = NumberFormatInfo.InvariantInfo;
            if (useCurrentRegion)
            {
                numberInfo = NumberFormatInfo.CurrentInfo;
            }

            string result = NumberFormatter.FormatToEngineeringFormat(number, Convert.ToInt32(digitsAfterDecimal), indicateMissingDigits, numberInfo);
            return new Token(result);
        }

        /// <summary>
        /// Formats a number to at most maxDigits digits (1 to 15). An optional third parameter
        /// selects the current region's number format.
        /// </summary>
        public static Token FormatToMaxDigits(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double number;
            double maxDigits;
            bool useCurrentRegion = false;
            if (parameterArray.Count > 3)
            {
                return parameterArray.GetTooManyParametersToken(3);
            }

            if (!parameterArray[0].TryGetNumber(out number, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            if (!parameterArray[1].TryGetNumber(out maxDigits, caller.NumberFormat))
            {
                return parameterArray[1].GetErrorToken();
            }

            // Truncates the digit count before checking its range, so 15.7 is accepted as 15.
            maxDigits = Conversion.Int(maxDigits);
            if (parameterArray.Count == 3 && !parameterArray[2].TryGetBoolean(out useCurrentRegion))
            {
                return parameterArray[2].GetErrorToken();
            }

            // This builds the same error token that GetInvalidParameterToken(parameterArray, 1)
            // returns.
            if (maxDigits < 1 || maxDigits > 15)
            {
                var errorToken = parameterArray[1];
                errorToken.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue);
                return errorToken.GetErrorToken();
            }

            var numberInfo = NumberFormatInfo.InvariantInfo;
            if (useCurrentRegion)
            {
                numberInfo = NumberFormatInfo.CurrentInfo;
            }

            string result = NumberFormatter.FormatToMaxDigits(number, Convert.ToInt32(maxDigits), numberInfo);
            return new Token(result);
        }

        /// <summary>
        /// Format a number to a certain significant number of digits.  If there are not enough significant digits in the number,
        /// this function will pad them with zeros.
        /// </summary>
        /// <param name="caller">The expressions evaluator</param>
        /// <param name="parameterArray">0: Number to format.  1: Number of significant digits.</param>
        /// <returns>The formatted string.</returns>
        public static Token FormatToSignificantDigits(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double number;
            double maxDigits;
            bool useCurrentRegion = false;
            if (parameterArray.Count > 3)
            {
                return parameterArray.GetTooManyParametersToken(3);
            }

            if (!parameterArray[0].TryGetNumber(out number, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            // Unlike the other formatters, maxDigits is not truncated here; it is range-checked as
            // given and then rounded by Convert.ToInt32, so 15.4 passes and becomes 15.
            if (!parameterArray[1].TryGetNumber(out maxDigits, caller.NumberFormat))
            {
                return parameterArray[1].GetErrorToken();
            }

            if (parameterArray.Count == 3 && !parameterArray[2].TryGetBoolean(out useCurrentRegion))
            {
                return parameterArray[2].GetErrorToken();
            }

            if (maxDigits < 1 || maxDigits > 15)
            {
                return GetInvalidParameterToken(parameterArray, 1);
            }

            var numberInfo = NumberFormatInfo.InvariantInfo;
            if (useCurrentRegion)
            {
                numberInfo = NumberFormatInfo.CurrentInfo;
            }

            string result = NumberFormatter.FormatToSignificantDigits(number, Convert.ToInt32(maxDigits), numberInfo);
            return new Token(result);
        }

        /// <summary>
        /// Parses a hexadecimal string into a number. An optional "0x" or "&amp;H" prefix is
        /// allowed, and surrounding whitespace is ignored.
        /// </summary>
        public static Token HexToDec(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Passing null means no number format is applied when the token is turned into a
            // string.
            if (!parameterArray[0].TryGetString(out var l_Number, null))
            {
                return parameterArray[0].GetErrorToken();
            }
            // Upper-casing first means only 'A' to 'F' have to be checked below, so lowercase
            // digits are accepted too.
            l_Number = l_Number.Trim().ToUpper(caller.CultureInfo);
            if (l_Number.StartsWith("0X", true, caller.CultureInfo))
            {
                // Both prefix checks run in turn, so "0x&H1F" loses both prefixes.
                l_Number = l_Number.Substring(2);
            }

            if (l_Number.StartsWith("&H", true, caller.CultureInfo))
            {
                l_Number = l_Number.Substring(2);
            }
            char[] l_Characters = l_Number.ToCharArray();
            long l_Result = 0;
            // Each step shifts the value one hex digit left and adds the new digit, e.g. "1A"
            // gives 1 * 16 + 10 = 26. An empty string after trimming gives 0.
            foreach (char btemp in l_Characters)
            {
                l_Result *= 16;
                if ((btemp >= '0') & (btemp <= '9'))
                {
                    l_Result += Strings.Asc(btemp) - Strings.Asc('0');
                }
                else if ((btemp >= 'A') & (btemp <= 'F'))
                {
                    l_Result += Strings.Asc(btemp) - Strings.Asc('A') + 10;
                }
                else
                {
                    // Any other character, including inner spaces or a sign, makes the whole
                    // string invalid.
                    return GetInvalidParameterToken(parameterArray, 0);
                }
            }
            return new Token(Convert.ToDouble(l_Result));
        }

        /// <summary>
        /// The chosen parameter token is returned as it is, so an error token in the chosen branch
        /// passes through. The branch not chosen is not inspected.
        /// </summary>
        public static Token IfThen(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            if (!parameterArray[0].TryGetBoolean(out var boolValue))
            {
                return parameterArray[0].GetErrorToken();
            }

            // When the condition cannot be read as a boolean, neither branch is returned.
            return boolValue ? parameterArray[1] : parameterArray[2];
        }

        /// <summary>
        /// Y-intercept of the least-squares line through points given as x1, y1, x2, y2, ... For
        /// (1,2) and (2,4): (6 * 5 - 3 * 10) / (2 * 5 - 3 * 3) = 0.
        /// </summary>
        public static Token Intercept(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double sumx = 0;
            double sumy = 0;
            double sumxy = 0;
            double sumxsqr = 0;
            // The error is put on the last parameter, the one without a partner.
            if (parameterArray.Count % 2 == 1)
            {
                var l_Token = parameterArray[parameterArray.Count - 1];
                l_Token.MarkError(ExpressionEvaluatorExceptionType.OddNumberOfParametersNotAllowed);
                return l_Token.GetErrorToken();
            }
            // Count is known to be even here, so the integer division is exact.
            double size = parameterArray.Count / 2;

            for (var index = 0; index <= parameterArray.Count - 2; index += 2)
            {
                if (!parameterArray[index].TryGetNumber(out var x, caller.NumberFormat))
                {
                    return parameterArray[index].GetErrorToken();
                }
                if (!parameterArray[index + 1].TryGetNumber(out var y, caller.NumberFormat))
                {
                    return parameterArray[index + 1].GetErrorToken();
                }
                sumx += x;
                sumy += y;
                sumxy += (x * y);
                sumxsqr += (x * x);
            }

            // When all x values are equal the denominator is 0, and the division follows double
            // rules instead of returning an error token.
            double result = ((sumy * sumxsqr) - ((sumx) * sumxy)) / ((size * sumxsqr) - (sumx * sumx));

            return new Token(result);
        }

        public static Token IsError(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return new Token(parameterArray[0].IsError());
        }

        public static Token IsNa(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return new Token(parameterArray[0].IsNA());
        }

        /// <summary>
        /// Reports "defined" for every token that is not NA, including other error tokens.
        /// </summary>
        public static Token IsDefined(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            return new Token(!parameterArray[0].IsNA());
        }

        /// <summary>
        /// Returns the first parameter unless it is an error, in which case the fallback second
        /// parameter is returned.
        /// </summary>
        public static Token ErrorValue(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // If parameter 1 is not an error, return parameter 1, otherwise return parameter 2
            if (!parameterArray[0].IsError())
            {
                return parameterArray[0];
            }
            return parameterArray[1];
        }

        /// <summary>
        /// Maximum function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, each of which will presumably evaluate to a double.</param>
        /// <returns>The largest number specified.</returns>
        public static Token Max(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Starts at negative infinity so that any number replaces it. With no parameters,
            // negative infinity is returned.
            double max = double.NegativeInfinity;

            for (var paramIndex = 0; paramIndex <= parameterArray.Count - 1; paramIndex++)
            {
                var l_Token = parameterArray[paramIndex];
                if (l_Token.TryGetNumber(out double newNumber, caller.NumberFormat))
                {
                    // Math.Max returns NaN if either argument is NaN, so a single NaN makes the
                    // result NaN.
                    max = Math.Max(newNumber, max);
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }
            return new Token(max);
        }

        /// <summary>
        /// Minimum function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, each of which will presumably evaluate to a double.</param>
        /// <returns>The smallest number specified.</returns>
        public static Token Min(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Starts at positive infinity so that any number replaces it. With no parameters,
            // positive infinity is returned.
            double min = double.PositiveInfinity;

            for (var paramIndex = 0; paramIndex <= parameterArray.Count - 1; paramIndex++)
            {
                var l_Token = parameterArray[paramIndex];
                if (l_Token.TryGetNumber(out double newNumber, caller.NumberFormat))
                {
                    min = Math.Min(newNumber, min);
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }
            return new Token(min);
        }

        /// <summary>
        /// Median function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, each of which will presumably evaluate to a double.</param>
        /// <returns>The mathematical median of the specified numbers.</returns>
        public static Token Median(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double[] doubleArray = new double[parameterArray.Count];
            double tempVal;

            for (var paramIndex = 0; paramIndex <= parameterArray.Count - 1; paramIndex++)
            {
                var l_Token = parameterArray[paramIndex];
                if (l_Token.TryGetNumber(out tempVal, caller.NumberFormat))
                {
                    doubleArray[paramIndex] = tempVal;
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }

            // The values must be sorted before the middle element or elements are picked.
            Array.Sort(doubleArray);

            // For an even count the two middle values are averaged, e.g. 1, 3, 4, 8 gives (3 + 4)
            // / 2 = 3.5.
            if (parameterArray.Count % 2 == 1 )
            {
                // odd number of values
                return new Token(doubleArray[parameterArray.Count / 2]);
            }
            else
            {
                // even number of values
                tempVal = (doubleArray[parameterArray.Count / 2 - 1] + doubleArray[parameterArray.Count / 2]) / 2;
                
                return new Token(tempVal);
            }
        }

        public static Token NotFunction(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            if (!parameterArray[0].TryGetBoolean(out var boolValue))
            {
                return parameterArray[0].GetErrorToken();
            }
            return new Token(!boolValue);
        }

        /// <summary>
        /// Rounds a number to 0 to 15 decimal places and returns it as a formatted string, not as a
        /// number.
        /// </summary>
        public static Token Round(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double tempLeft, tempRight;
            bool useCurrentRegion = false;
            bool tokenGetSuccess = true;
            if (parameterArray.Count > 3)
            {
                return parameterArray.GetTooManyParametersToken(3);
            }

            // The non-short-circuit & makes both TryGetNumber calls run, so both out values are
            // assigned and both parameters are parsed even when the first one fails.
            tokenGetSuccess = tokenGetSuccess & parameterArray[0].TryGetNumber(out tempLeft, caller.NumberFormat);
            tokenGetSuccess = tokenGetSuccess & parameterArray[1].TryGetNumber(out tempRight, caller.NumberFormat);
            if (tokenGetSuccess)
            {
                // Convert.ToInt32 rounds halves to even, so 2.5 decimal places becomes 2.
                tempRight = Convert.ToInt32(tempRight);
            }
            else
            {
                // Reports the error of whichever of the first two parameters failed first.
                return Token.GetFirstErrorToken(new[] { parameterArray[0], parameterArray[1] });
            }

            if (parameterArray.Count == 3 && !parameterArray[2].TryGetBoolean(out useCurrentRegion))
            {
                return parameterArray[2].GetErrorToken();
            }

            // The range is checked after rounding, so -0.4 becomes 0 and is accepted.
            if (tempRight < 0 || tempRight > 15)
            {
                return GetInvalidParameterToken(parameterArray, 1);
            }

            var numberInfo = NumberFormatInfo.InvariantInfo;
            if (useCurrentRegion)
            {
                numberInfo = NumberFormatInfo.CurrentInfo;
            }

            // For 2 places the format is "0.00", so 3.14159 gives "3.14". The number of zeros
            // fixes the trailing digits, so 2.5 shows as "2.50".
            string format = "0." + new string('0', Convert.ToInt32(tempRight));

            string result = tempLeft.ToString(format, numberInfo);

            return new Token(result);
        }

        /// <summary>
        /// Slope of the least-squares line through pairs x1, y1, x2, y2, ... For (1,2) and (2,4):
        /// (2 * 10 - 3 * 6) / (2 * 5 - 9) = 2.
        /// </summary>
        public static Token Slope(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double sumx = 0;
            double sumy = 0;
            double sumxy = 0;
            double sumxsqr = 0;
            bool tokenGetSuccess = true;
            if (parameterArray.Count % 2 == 1)
            {
                var l_Token = parameterArray[parameterArray.Count - 1];
                l_Token.MarkError(ExpressionEvaluatorExceptionType.OddNumberOfParametersNotAllowed);
                return l_Token.GetErrorToken();
            };

            double size = parameterArray.Count / 2;

            for (var index = 0; index <= parameterArray.Count - 2; index += 2)
            {
                // The non-short-circuit & assigns both out variables on every pass, which the
                // later use of x and y requires.
                tokenGetSuccess = tokenGetSuccess & parameterArray[index].TryGetNumber(out double x, caller.NumberFormat);
                tokenGetSuccess = tokenGetSuccess & parameterArray[index + 1].TryGetNumber(out double y, caller.NumberFormat);

                // Because tokenGetSuccess only ever moves toward false, this exits at the first
                // pair that contains a failure.
                if (!tokenGetSuccess)
                {
                    return Token.GetFirstErrorToken(new []{parameterArray[index], parameterArray[index+1] } );
                }
                sumx += x;
                sumy += y;
                sumxy += (x * y);
                sumxsqr += (x * x);
            }

            // When every x value is the same, the denominator is 0 and the result follows double
            // division rules.
            double result = ((size * sumxy) - (sumx * sumy)) / ((size * sumxsqr) - (sumx * sumx));

            return new Token(result);
        }

        /// <summary>
        /// Sample standard deviation from one pass of sums, dividing by n(n - 1). For 2 and 4:
        /// sqrt((2 * 20 - 36) / 2) = sqrt(2), about 1.414.
        /// </summary>
        public static Token StDev(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double sum = 0.0;
            double sumSqr = 0.0;
            int n = parameterArray.Count;
            foreach (var l_Token in parameterArray)
            {
                if (!l_Token.TryGetNumber(out double value, caller.NumberFormat))
                {
                    return l_Token.GetErrorToken();
                }
                sum += value;
                sumSqr += value * value;
            }
            // With one value the divisor is 0. Rounding in the sums can also push the numerator
            // slightly below 0 when all values are equal, and Math.Sqrt then returns NaN.
            double sampleStDev = Math.Sqrt((n * sumSqr - sum * sum) / (n * (n - 1)));
            return new Token(sampleStDev);
        }

        /// <summary>
        /// Population standard deviation, dividing by n². For 2 and 4: sqrt((40 - 36) / 4) = 1.
        /// </summary>
        public static Token StDevP(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double sum = 0.0;
            double sumSqr = 0.0;
            int n = parameterArray.Count;
            foreach (var l_Token in parameterArray)
            {
                if (!l_Token.TryGetNumber(out double value, caller.NumberFormat))
                {
                    return l_Token.GetErrorToken();
                }
                sum += value;
                sumSqr += value * value;
            }
            double popStDev = Math.Sqrt((n * sumSqr - sum * sum) / (n * n));
            return new Token(popStDev);
        }

        /// <summary>
        /// Sum function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, each of which will presumably evaluate to a double.</param>
        /// <returns>The mathematical sum of the specified numbers.</returns>
        public static Token Sum(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            double sum = 0.0;
            double newNumber;

            // With no parameters the sum is 0.
            foreach (var l_Token in parameterArray)
            {
                if (l_Token.TryGetNumber(out newNumber, caller.NumberFormat))
                {
                    sum += newNumber;
                }
                else
                {
                    return l_Token.GetErrorToken();
                }
            }
            return new Token(sum);
        }

        /// <summary>
        /// Lower case function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, first of which should evaluate to a string.</param>
        /// <returns>The string converted to lower case.</returns>
        public static Token LCase(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            if (!parameterArray[0].TryGetString(out var str, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }
            // Uses the caller's culture, so the casing rules of that culture apply.
            return new Token(str.ToLower(caller.CultureInfo));
        }

        /// <summary>
        /// Upper case function for ExpressionEvaluator.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, first of which should evaluate to a string.</param>
        /// <returns>The string converted to upper case.</returns>
        public static Token UCase(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            if (!parameterArray[0].TryGetString(out var str, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }
            return new Token(str.ToUpper(caller.CultureInfo));
        }

        /// <summary>
        /// Proper Case function for ExpressionEvaluator, converts a string to have only its first character in upper case rather than lower case per UCase().
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">Array of tokens, first of which should evaluate to a string.</param>
        /// <returns>The string converted to proper case.</returns>
        public static Token PCase(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            if (!parameterArray[0].TryGetString(out var str, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            // Only the first character of the whole string is kept upper case; "hELLO wORLD" gives
            // "Hello world", not "Hello World".
            str = str.ToUpper(caller.CultureInfo);

            // A one-character string stays upper case from the step above.
            if (str.Length > 1)
            {
                str = str.Substring(0,1) + str.Substring(1).ToLower(caller.CultureInfo);
            }
            return new Token(str);
        }

        /// <summary>
        /// Trim function for ExpressionEvaluator.  The string is trimmed of the specified characters.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">1-2 parameters; the first should evaluate as a string, the second (if it exists) as a string.  The characters in the second parameter
        /// represent what should be trimmed off.  The default, if no second parameter exists, is " \t" (space and horizontal tab).</param>
        /// <returns>Token containing the trimmed string.</returns>
        public static Token Trim(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            char[] trimChars;
            
            // Zero parameters fall into the default branch and are reported as too many parameters
            // with a limit of 2.
            switch (parameterArray.Count)
            {
                case 1: // Default to remove blanks and tabs at beginning and ends of string
                    trimChars = new[] { ' ', '\t' };
                    break;
                case 2:
                    // Each character of the second parameter is trimmed on its own; the parameter
                    // is not treated as a substring. So "xy" removes any run of x's and y's.
                    if (!TryGetCharArrayFromToken(out trimChars, parameterArray[1], caller.NumberFormat))
                    {
                        return parameterArray[1].GetErrorToken();
                    }
                    break;
                default:
                    return parameterArray.GetTooManyParametersToken(2);
            }
            // The text parameter is read only after the trim characters are settled, so an error
            // in the second parameter is reported first.
            if (!parameterArray[0].TryGetString(out var baseString, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }

            return new Token(baseString.Trim(trimChars));
        }

        /// <summary>
        /// Left trim function for ExpressionEvaluator.  The string is trimmed on its left side of the specified characters.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">1-2 parameters; the first should evaluate as a string, the second (if it exists) as a string.  The characters in the second parameter
        /// represent what should be trimmed off.  The default, if no second parameter exists, is " \t" (space and horizontal tab).</param>
        /// <returns>Token containing the left trimmed string.</returns>
        public static Token LTrim(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            char[] trimChars;

            switch (parameterArray.Count)
            {
                case 1: // Default to remove blanks and tabs at beginning and ends of string
                    trimChars = new[] { ' ', '\t' };
                    break;
                case 2:
                    // Each character of the second parameter is trimmed on its own, as in Trim.
                    if (!TryGetCharArrayFromToken(out trimChars, parameterArray[1], caller.NumberFormat))
                    {
                        return parameterArray[1].GetErrorToken();
                    }
                    break;
                default:
                    return parameterArray.GetTooManyParametersToken(2);
            }
            if (!parameterArray[0].TryGetString(out var baseString, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }
            return new Token(baseString.TrimStart(trimChars));
        }

        /// <summary>
        /// Right trim function for ExpressionEvaluator.  The string is trimmed on its right side of the specified characters.
        /// </summary>
        /// <param name="caller">ExpressionEvaluator instance which is calling this function.</param>
        /// <param name="parameterArray">1-2 parameters; the first should evaluate as a string, the second (if it exists) as a string.  The characters in the second parameter
        /// represent what should be trimmed off.  The default, if no second parameter exists, is " \t" (space and horizontal tab).</param>
        /// <returns>Token containing the right trimmed string.</returns>
        public static Token RTrim(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            char[] trimChars;

            switch (parameterArray.Count)
            {
                case 1: // Default to remove blanks and tabs at beginning and ends of string
                    trimChars = new[] { ' ', '\t' };
                    break;
                case 2:
                    // Each character of the second parameter is trimmed on its own, as in Trim.
                    if (!TryGetCharArrayFromToken(out trimChars, parameterArray[1], caller.NumberFormat))
                    {
                        return parameterArray[1].GetErrorToken();
                    }
                    break;
                default:
                    return parameterArray.GetTooManyParametersToken(2);
            }
            if (!parameterArray[0].TryGetString(out var baseString, caller.NumberFormat))
            {
                return parameterArray[0].GetErrorToken();
            }
            return new Token(baseString.TrimEnd(trimChars));
        }

        /// <summary>
        /// Finds a substring within a string.  Primitive implementation supporting startIndex (beginning at 1) and optional count
        /// of characters to compare.
        /// </summary>
        /// <param name="caller">Calling expression evaluator.</param>
        /// <param name="parameterArray">Collection of parameters.</param>
        /// <returns>-1 if not found or index where found, beginning at 1.</returns>
        public static Token InStr(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Without a start parameter, the search begins at index 0.
            int startIndex = 0;
            if (parameterArray.Count > 4)
            {
                return parameterArray.GetTooManyParametersToken(4);
            }

            bool tokenGetSuccess = parameterArray[0].TryGetString(out var baseString, caller.NumberFormat);
            tokenGetSuccess &= parameterArray[1].TryGetString(out var searchString, caller.NumberFormat);
            if (!tokenGetSuccess)
            {
                return Token.GetFirstErrorToken(new []{parameterArray[0], parameterArray[1]});
            }

            Token l_Token;
            if (parameterArray.Count >= 3)
            {
                if (!parameterArray[2].TryGetInteger(out startIndex, caller.NumberFormat))
                {
                    return parameterArray[2].GetErrorToken();
                }
                l_Token = parameterArray[2];

                // startIndex is 1-based here. 0 and negative values are rejected before the
                // conversion to 0-based.
                if (startIndex <= 0)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "startIndex (" + startIndex.ToString() + ") <= 0");
                    return l_Token.GetErrorToken();
                }

                // A start one past the last character is rejected, so a search in an empty string
                // with a start parameter always fails.
                if (startIndex > baseString.Length)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "startIndex (" + startIndex.ToString() + ") > text length (" + baseString.Length + ")");
                    return l_Token.GetErrorToken();
                }

                // Converts to 0-based. For "abcabc" with "bc" and start 3, the search begins at
                // index 2.
                startIndex -= 1;
            }

            int count;

            if (parameterArray.Count == 4)
            {
                if (!parameterArray[3].TryGetInteger(out count, caller.NumberFormat))
                {
                    return parameterArray[3].GetErrorToken();
                }
                l_Token = parameterArray[3];

                if (count < 0)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "count (" + count + ") < 0");
                    return l_Token.GetErrorToken();
                }

                // Keeps startIndex + count within the string, which IndexOf requires. The message
                // shows the 1-based limit, hence the + 1.
                if (count > baseString.Length - startIndex)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "count (" + count + ") > text length - startIndex + 1 (" + (baseString.Length - startIndex +1) + ")");
                    return l_Token.GetErrorToken();
                }
            }
            else
            {
                // By default the search runs to the end of the string.
                count = baseString.Length - startIndex;
            }

            // Ordinal comparison makes the search exact and case-sensitive. The earlier example
            // finds index 3 and returns 4.
            int position = baseString.IndexOf(searchString, startIndex, count, StringComparison.Ordinal);

            // Only a found position is shifted to 1-based; not found stays -1.
            if (position != -1) { position += 1; }

            return new Token(position);
        }

        /// <summary>
        /// Finds a substring within a string.  Primitive implementation supporting startIndex (beginning at 1) and optional count
        /// of characters to compare.  Assumption is that you provide nonnegative indices and counts. 
        /// </summary>
        /// <param name="caller">Calling expression evaluator.</param>
        /// <param name="parameterArray">Collection of parameters.</param>
        /// <returns>-1 if not found or index where found, beginning at 1.</returns>
        public static Token InStrR(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Searches backward. The optional start parameter is the 1-based position to search
            // back from, and count limits how many characters are searched.
            if (parameterArray.Count > 4)
            {
                return parameterArray.GetTooManyParametersToken(4);
            }

            bool tokenGetSuccess = parameterArray[0].TryGetString(out var baseString, caller.NumberFormat);
            tokenGetSuccess &= parameterArray[1].TryGetString(out var searchString, caller.NumberFormat);
            if (!tokenGetSuccess)
            {
                return Token.GetFirstErrorToken(new[] { parameterArray[0], parameterArray[1] });
            }

            Token l_Token;
            int startIndex;
            int count;

            // The default start is the last character, so the whole string is searched backward.
            startIndex = baseString.Length - 1;
            if (parameterArray.Count >= 3)
            {
                if (!parameterArray[2].TryGetInteger(out startIndex, caller.NumberFormat))
                {
                    return parameterArray[2].GetErrorToken();
                }
                l_Token = parameterArray[2];

                if (startIndex <= 0)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "startIndex (" + startIndex + ") <= 0");
                    return l_Token.GetErrorToken();
                }

                if (startIndex > baseString.Length)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "startIndex (" + startIndex + ") > text length (" + baseString.Length + ")");
                    return l_Token.GetErrorToken();
                }

                // Converts to 0-based; this is the index that LastIndexOf searches back from.
                startIndex -= 1;
            }
                
            if (parameterArray.Count == 4)
            {
                if (!parameterArray[3].TryGetInteger(out count, caller.NumberFormat))
                {
                    return parameterArray[3].GetErrorToken();
                }
                l_Token = parameterArray[3];

                if (count < 0)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "count (" + count + ") < 0");
                    return l_Token.GetErrorToken();
                }

                // LastIndexOf looks at the count characters ending at startIndex, so count can be
                // at most startIndex + 1.
                if (count > startIndex + 1)
                {
                    l_Token.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue, "count (" + count + ") > startIndex (" + (startIndex + 1) + ")");
                    return l_Token.GetErrorToken();
                }
            }
            else
            {
                // By default every character from startIndex back to the start of the string is
                // searched.
                count = startIndex + 1;
            }

            // For "abcabc" with "bc", the match is found at index 4 and 5 is returned.
            int position = baseString.LastIndexOf(searchString, startIndex, count, StringComparison.Ordinal);

            if (position != -1) { position += 1; }

            return new Token(position);
        }

        /// <summary>
        /// Marks the parameter at invalidIndex with InvalidParameterValue and returns its error
        /// token.
        /// </summary>
        private static Token GetInvalidParameterToken(TokenArray parameters, int invalidIndex)
        {
            var errorToken = parameters[invalidIndex];
            errorToken.MarkError(ExpressionEvaluatorExceptionType.InvalidParameterValue);
            return errorToken.GetErrorToken();
        }
        /// <summary>
        /// Splits a string token into single characters to use as a trim set. result is null when
        /// the token is not a string.
        /// </summary>
        private static bool TryGetCharArrayFromToken(out char[] result, Token t, NumberFormatInfo numberFormat)
        {
            if (t.TryGetString(out var tempString, numberFormat))
            {
                result = tempString.ToCharArray();
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

    }

}
