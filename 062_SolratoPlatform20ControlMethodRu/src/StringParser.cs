using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Exceptions;


using System.Diagnostics.CodeAnalysis;

#nullable disable 


    #region Utilities

#pragma warning disable CS1591

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Cursor-based tokenizer over one method-language line. CurrentCharIndex may run one past the
    /// last char; reads past the end yield ' ' instead of throwing. Clones share the char buffer,
    /// which IsOption can modify.
    /// </summary>
    class StringParser : ICloneable
    {
        readonly char[] _chars;
        readonly int _maxCharIndex;
        /// <summary>
        /// Accepted quote characters: straight double quote plus both typographic double quotes.
        /// Any of them may open or close a string, so "abc“ is still a valid quoted token.
        /// </summary>
        static string _quouteChars = "\"“”";
        public const char LockChar = '^';


        public string Line { get; }

        /// <summary> lineNumber may be -1 indicating that a lineNumber is not available for the error message. </summary>
        public int LineNumber { get; } = -1;

        /// <summary>The character index of the first character of the last token parsed</summary>
        public int TokenStartCharIndex { get; set; } = -1;

        public int CurrentCharIndex { get; set; }

        /// <summary> This is a pair of chars to be used for a valid name (position index is 0 and 1) </summary>
        string _additionalValidNameChars = "_.";

        public StringParser(string line)
        {
            Line = line;
            // A private copy of the line, because IsOption may overwrite a char in place; Line
            // itself stays as given.
            _chars = line.ToCharArray();
            _maxCharIndex = line.Length - 1;
        }

        /// <summary>
        /// Use this normally.
        /// </summary>
        public StringParser(string line, int lineNumber)
        {
            Line = line;
            _chars = line.ToCharArray();
            _maxCharIndex = line.Length - 1;
            LineNumber = lineNumber;
        }

        public bool IsAtEnd()
        {
            // True only once the cursor is past the last char, so a one-char remainder is still
            // read.
            return CurrentCharIndex > _maxCharIndex;
        }

        public void WindToNonwhiteSpaceChar()
        {
            while ((CurrentCharIndex <= _maxCharIndex) && (Char.IsWhiteSpace(_chars[CurrentCharIndex])))
                CurrentCharIndex++;
            // A '!' starts a comment: the cursor jumps past the end, so the rest of the line is
            // never tokenised.
            if (CurrentCharIndex <= _maxCharIndex)
                if (_chars[CurrentCharIndex] == '!')
                    CurrentCharIndex = _maxCharIndex + 1;
        }
        public void GotoNextChar()
        {
            if (CurrentCharIndex <= _maxCharIndex)
                CurrentCharIndex++;
        }
        public char PopChar()
        {
            char retVal = ' ';
            // The last char is popped too; past it, ' ' is returned and the cursor stays.
            if (CurrentCharIndex <= _maxCharIndex)
            {
                retVal = _chars[CurrentCharIndex];
                CurrentCharIndex++;
            }
            return retVal;
        }
        public char CurrentChar
        {
            get { return CurrentCharIndex <= _maxCharIndex ? _chars[CurrentCharIndex] : ' '; }
        }

        /// <summary>Sees if we are at the end, else, gets the current token </summary>
        /// <returns>True if at the end</returns>
        public bool IsEndReached()
        {
            // Skips whitespace and any '!' comment first, so a line holding only a comment counts
            // as ended.
            WindToNonwhiteSpaceChar();
            if (CurrentCharIndex > _maxCharIndex)
                return true;
            TokenStartCharIndex = CurrentCharIndex;
            return false;
        }

        public bool TryGetName(ref string name)
        {
            int retValCharIndex = CurrentCharIndex;
            int charIndex = CurrentCharIndex;
            if (CurrentCharIndex > _maxCharIndex)
                return false;

            // A name must start with a letter or '_'; after that, letters, digits and the chars in
            // _additionalValidNameChars are allowed, e.g. "a_b.c1" is read whole.
            if (!Char.IsLetter(_chars[charIndex]) && (_chars[charIndex] != '_'))                                                                        // its not a letter or an underscore
                return false;

            charIndex++;
            for (; charIndex <= _maxCharIndex; charIndex++)
                if (!Char.IsLetterOrDigit(_chars[charIndex]) && ((_additionalValidNameChars.Length == 0) || (_additionalValidNameChars.IndexOf(_chars[charIndex]) == -1)))
                    break;

            name = Line.Substring(retValCharIndex, charIndex - retValCharIndex);
            CurrentCharIndex = charIndex;
            return true;
        }

        public bool IsCurrentChar(char expectedChar)
        {
            return (CurrentCharIndex <= _maxCharIndex) && (_chars[CurrentCharIndex] == expectedChar);
        }

        public static bool IsQuote(char character)
        {
            return _quouteChars.IndexOf(character) != -1;
        }

        public bool TryGetCurrentToken(out string token)                            // token is empty otherwise
        {
            return TryGetCurrentToken(false, out token, out _);
        }

        public bool TryGetCurrentToken(bool allowLockMark, out string token, out bool isLocked)                            // token is empty otherwise
        {
            isLocked = false;
            token = "";
            int retValCharIndex = CurrentCharIndex;
            int charIndex = CurrentCharIndex;
            TokenStartCharIndex = retValCharIndex;
            if (CurrentCharIndex > _maxCharIndex)
                return false;
            char ch = _chars[charIndex];
            // Quoted form. Two quotes in a row stand for one literal quote, e.g. "a""b" yields
            // a"b. The closing quote must be followed by whitespace, the end of the line or, when
            // allowed, the lock char and then whitespace.
            if (IsQuote(ch))
            {   // is quoted string
                StringBuilder sb = new StringBuilder();
                CurrentCharIndex++;
                // A lone opening quote at the end of the line gives false and leaves the cursor
                // after the quote.
                if (CurrentCharIndex > _maxCharIndex)
                    return false;
                retValCharIndex = CurrentCharIndex;
                charIndex = CurrentCharIndex;
                TokenStartCharIndex = retValCharIndex;
                for (; charIndex <= _maxCharIndex; charIndex++)
                {
                    ch = _chars[charIndex];
                    if (IsQuote(ch))
                    {
                        charIndex++;
                        if (charIndex > _maxCharIndex)
                        {
                            token = sb.ToString();
                            CurrentCharIndex = charIndex;
                            return true;
                        }
                        ch = _chars[charIndex];
                        if (IsQuote(ch))
                            sb.Append(ch);
                        else
                        {
                            if(allowLockMark && ch == LockChar)
                            {
                                isLocked = true;
                                token = sb.ToString();
                                charIndex++;
                                if(charIndex <= _maxCharIndex && !char.IsWhiteSpace(_chars[charIndex]))
                                    throw new MdlSyntaxException(new MdlErrorMessage(this.LineNumber, charIndex, FormattableString.Invariant($"A lock marker '{LockChar}' after a quoted string must be followed by a white space")));
                                CurrentCharIndex = charIndex;
                                return true;
                            }
                            else if (Char.IsWhiteSpace(ch))
                            {
                                token = sb.ToString();
                                CurrentCharIndex = charIndex;
                                return true;
                            }
                            else
                                throw new MdlSyntaxException(new MdlErrorMessage(LineNumber, charIndex, "A quoted string must end with a white space"));
                        }
                    }
                    else
                        sb.Append(ch);
                }
                throw new MdlSyntaxException(new MdlErrorMessage(LineNumber, charIndex, "Missing end quote"));
            }
            else
            {
                while ((charIndex <= _maxCharIndex) && !Char.IsWhiteSpace(_chars[charIndex]))
                    charIndex++;
                int n = charIndex - retValCharIndex;
                // A trailing '^' marks the token as locked and is dropped, e.g. "5^" gives "5".
                // The n > 1 check keeps a bare "^" as a token of its own.
                if(allowLockMark && n > 1 && _chars[charIndex - 1] == LockChar)
                {
                    isLocked = true;
                    n--;
                }

                token = Line.Substring(retValCharIndex, n);
                CurrentCharIndex = charIndex;
                // False only when the cursor starts on whitespace, where the token is empty.
                return token.Length > 0;
            }
        }
        public bool TryGetNextToken(out string token)                            // token is empty otherwise
        {
            WindToNonwhiteSpaceChar();
            return TryGetCurrentToken(out token);
        }

        public bool TryGetNextToken(out string token, out bool isLocked)                            // token is empty otherwise
        {
            WindToNonwhiteSpaceChar();
            return TryGetCurrentToken(true, out token, out isLocked);
        }

        public string GetNextToken()                            // returns string.Empty if no token found
        {
            string retVal;
            if (TryGetNextToken(out retVal))
                return retVal;
            return string.Empty;
        }
        public string GetRestOfLine()
        {
            // Throws when the cursor is more than one past the end; exactly one past gives an
            // empty string.
            string retVal = Line.Substring(CurrentCharIndex);
            TokenStartCharIndex = CurrentCharIndex;
            // Marks the line as fully consumed.
            CurrentCharIndex = _maxCharIndex + 1;
            return retVal;
        }
        public string PeekRestOfLine()
        {
            return Line.Substring(CurrentCharIndex);
        }

        public bool IsOption(out char flagChar)         // next token is an option (e.g. "-A" or "- A", etc) , will advance CurrentCharIndex if true.  Will be positive
        {
            flagChar = '\0';
            // An option needs at least a dash and a flag char.
            if (CurrentCharIndex + 1 > _maxCharIndex)       // We need at least two chars.
                return false;
            int ci = CurrentCharIndex;
            char ch = _chars[ci];
            bool isStartsAsString = false;
            if (ch == '\u0022' || ch == '\u201C' || ch == '\u201D')      // two quote chars we support, 0x22, 0x201C, 0x201D (start)
            {   // we have an option which is quoted
                isStartsAsString = true;
                ci++;
                ch = _chars[ci];
                // This check comes after ci is advanced but before _chars[ci + 1] is read, so a
                // quoted option of fewer than three chars returns false without indexing past the
                // end.
                if (CurrentCharIndex + 2 > _maxCharIndex)       // if we quote parameters we need at least three chars: quote, dash, option.
                    return false;
            }

            if (ch != '-' && ch != Common.LongDash)      // first char must be a dash with support for a US keyboard return key issue
                return false;
            ch = _chars[ci + 1];        // char after flag
            // "-5", "-.5" and "- " are negative numbers or missing values, not options.
            if (char.IsDigit(ch) || ch == '.' || char.IsWhiteSpace(ch))        // is negative number or missing parameter value, ie. it is a param value.
                return false;

            flagChar = char.ToUpperInvariant(ch);

            if (isStartsAsString)       // option is read.  Now load it as a "regular" option
            {
                CurrentCharIndex += 2;      // advancing past flag char that also will be changed to a '"', will remove the '-'
                // Overwrites the flag char with a quote so the next token read starts a quoted
                // value, e.g. "-Aabc" is read as the string abc. This writes into the shared
                // buffer of any clone.
                _chars[CurrentCharIndex] = '"';     // QUOTE
            }
            else
                CurrentCharIndex += 2;      // advancing past flag char to remove it from further parsing.

            return true;
        }

        public bool TryGetNextAlphanumericSubToken(out string token)    // alphanumeric tokens are used for things like color names
        {
            token = null;
            int retValCharIndex = CurrentCharIndex;
            int charIndex = CurrentCharIndex;

            while ((charIndex <= _maxCharIndex) && Char.IsLetterOrDigit(_chars[charIndex]))
                charIndex++;

            if (charIndex == retValCharIndex)
                return false;

            token = Line.Substring(retValCharIndex, charIndex - retValCharIndex);
            CurrentCharIndex = charIndex;
            return true;
        }

        public bool TryGetNextIntSubToken(out int value)    // sub token only stops at the first non digit
        {
            value = -1;
            int retValCharIndex = CurrentCharIndex;
            int charIndex = CurrentCharIndex;

            while ((charIndex <= _maxCharIndex) && (Char.IsDigit(_chars[charIndex])))
                charIndex++;

            if (charIndex == retValCharIndex)
                return false;

            CurrentCharIndex = charIndex;
            // Cursor already advanced; an overlong run of digits fails int.TryParse but is still
            // consumed.
            return int.TryParse(Line.Substring(retValCharIndex, charIndex - retValCharIndex), out value);
        }

        /// <summary>
        /// Parses lists such as "1,3-5,9" into {1,3,4,5,9}. The list must end at whitespace or end
        /// of line. A range must rise strictly; "5-5" fails. maxLength caps the total count.
        /// </summary>
        public bool TryGetIntegerRange(out int[] range, int maxLength = 1000)
        {
            range = null;
            var theList = new List<int>();

            WindToNonwhiteSpaceChar();
            TokenStartCharIndex = CurrentCharIndex;

            while (TryGetNextIntSubToken(out int value))
            {
                if (IsCurrentChar('-') || IsCurrentChar(Common.LongDash))
                {
                    GotoNextChar();
                    if (!TryGetNextIntSubToken(out int next))
                        return false;
                    if (value >= next)
                        return false;
                    // Count check runs before the range is expanded. Example: 998 entries plus 3-5
                    // (3 values) gives 1001, which is over 1000.
                    if ((theList.Count + next - value + 1) > maxLength)
                        return false;

                    for (int i = value; i <= next; i++)
                        theList.Add(i);
                }
                else
                {
                    // Checked before the add, so a single value may bring the count to maxLength +
                    // 1.
                    if (theList.Count > maxLength)
                        return false;

                    theList.Add(value);
                }

                // CurrentChar gives ' ' past the end, so the end of the line is also taken here as
                // whitespace.
                if (Char.IsWhiteSpace(CurrentChar) || CurrentCharIndex > _maxCharIndex)
                {
                    range = theList.ToArray();
                    return true;
                }

                if (!IsCurrentChar(','))                                            // must be then a comma!
                    return false;

                GotoNextChar();
            }

            if (theList.Count == 0)
                return false;

            // we are here if (CurrentCharIndex > _maxCharIndex) or !Char.IsWhiteSpace(CurrentChar)

            if (!Char.IsWhiteSpace(CurrentChar) || CurrentCharIndex > _maxCharIndex)
                return false;

            range = theList.ToArray();

            return true;
        }

        #region ICloneable Members

        public StringParser Clone()
        {
            // Shallow copy: the clone shares _chars but keeps its own cursor.
            return (StringParser)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

    }
}
#pragma warning restore CS1591
    #endregion
