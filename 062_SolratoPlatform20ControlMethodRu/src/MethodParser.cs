/*
 * Holds a method text as a list of lines with a cursor and hands lines out one at a time as
 * StringParser objects. Blank lines, '!' line comments and #Comment Begin ... #Comment End blocks
 * are skipped along the way. GotoNextEndStatement builds on TryGetNextLine to jump past a block.
 * Callers may set NextLineNumber to rewind, as the two-pass method load does for MAIN. Problems
 * found while reading are appended to ErrorList, which the constructor taking a list shares with
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun
{
    [Localizable(false)]
    internal class MethodParser
    {
        private List<string> myLines = new List<string>();
        private int _nextLineNumber;

        public string FileName { get; set; }
        /// <summary>
        /// Zero-based index of the next line to read. The getter can return the line count once
        /// every line has been read, but the setter only accepts 0 to Count - 1, so with 10 lines
        /// setting 10 throws.
        /// </summary>
        public int NextLineNumber
        {
            get
            {
                return _nextLineNumber;
            }
            set
            {
                if (value < 0 || value >= myLines.Count)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Invalid line number");

                _nextLineNumber = value;
            }
        }

        public List<MdlErrorMessage> ErrorList = new List<MdlErrorMessage>();

        public MethodParser()
        {
        }

        public MethodParser(TextReader reader, ref List<MdlErrorMessage> errorList)
        {
            this.ErrorList = errorList;
            this.Load(reader);
        }

        public void AddErrorMessage(StringParser parser, string errorMessage)
        {
            ErrorList.Add(new MdlErrorMessage(parser, errorMessage));
        }

        public void AddErrorMessage(MdlErrorMessage errorMessage)
        {
            ErrorList.Add(errorMessage);
        }

        public void Load(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName, Encoding.GetEncoding(1252), true))
            {
                Load(reader);
                this.FileName = fileName;
            }
        }

        /// <summary>
        /// Replaces any previously loaded text and resets the cursor to the first line; FileName is
        /// left unchanged.
        /// </summary>
        public void Load(TextReader reader)
        {
            this.myLines.Clear();
            this._nextLineNumber = 0;

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                this.myLines.Add(line);
            }
        }

        ///<summary>
        /// Returns the next line, except it is empty or a comment
        /// Skips comments if any 
        /// The method indicator and end-of-line is not stripped off
        ///</summary>
        public bool TryGetNextLine(out StringParser parser)
        {
            // The comment-block flag lives only for this call, so a whole #Comment Begin ...
            // #Comment End block is skipped within one call. Running out of lines while a block is
            // still open reports the missing end and returns false.
            bool commentBlockIsOpen = false;
            while (true)
            {
                if (_nextLineNumber >= myLines.Count)
                {
                    if (commentBlockIsOpen)
                    {
                        ErrorList.Add(new MdlErrorMessage(_nextLineNumber, "Expecting '#Comment End'"));
                    }
                    parser = new StringParser("", _nextLineNumber);
                    return false;
                }

                parser = new StringParser(myLines[_nextLineNumber], _nextLineNumber + 1); // this Line value is off by one from the actual line number in the array
                _nextLineNumber++; // point to the next line for the next call
                parser.WindToNonwhiteSpaceChar();
                if (parser.IsEndReached())
                    continue; //skip empty line
                if (parser.IsCurrentChar('!'))
                    continue; //line comment

                // A '#' line must read '#Comment Begin' or '#Comment End'. Any other first word is
                // reported, and so are a Begin inside an open block and an End with no open block.
                // The line is skipped in every case.
                if (parser.IsCurrentChar('#'))
                {
                    string word;
                    bool isValidStatement = false;
                    if (parser.TryGetNextToken(out word))
                    {
                        if (word.Equals("#COMMENT", StringComparison.OrdinalIgnoreCase))
                        {
                            if (parser.TryGetNextToken(out word))
                                isValidStatement = true;
                        }
                        else
                        {
                            ErrorList.Add(new MdlErrorMessage(parser, "Expecting '#Comment Begin' or '#Comment End'"));
                            continue;
                        }
                    }

                    if (isValidStatement)
                    {
                        if (commentBlockIsOpen)
                        {
                            if (!word.Equals("END", StringComparison.OrdinalIgnoreCase))
                            {
                                ErrorList.Add(new MdlErrorMessage(parser, "Expecting '#Comment End'"));
                                continue;
                            }
                            commentBlockIsOpen = false;
                            continue;
                        }
                        else
                        {
                            if (word.Equals("BEGIN", StringComparison.OrdinalIgnoreCase))
                            {
                                commentBlockIsOpen = true;
                                continue;
                            }
                        }
                    }

                    ErrorList.Add(new MdlErrorMessage(parser, "Expecting '#Comment Begin'"));
                    continue;
                }

                // Ordinary lines inside an open comment block are skipped as well.
                if (commentBlockIsOpen)
                {
                    continue;
                }

                break;
            }

            return true;
        }

        ///<summary>
        /// Goes to next latest END statement in the code
        /// (Y) Stops on the next END statement
        /// (N) Goes to the end of the text
        /// <return>Returns false if END does not exist</return>
        ///</summary>
        public bool GotoNextEndStatement()
        {
            // Stops at the first line whose first token is END, without counting nested blocks.
            // Text after that END is reported, but the line still ends the block. Without an END
            // the cursor stays at the end of the text, and the error is placed one past the last
            // line.
            StringParser parser;
            while (TryGetNextLine(out parser))
            {
                string word;
                if (parser.TryGetNextToken(out word) && word.Equals("END", StringComparison.OrdinalIgnoreCase))
                {
                    if (!parser.IsEndReached())
                        ErrorList.Add(new MdlErrorMessage(parser, "Unexpected text after END statement"));

                    return true;
                }
            }

            ErrorList.Add(new MdlErrorMessage(myLines.Count + 1, "Missing END statement"));
            return false;
        }


        /// <summary>
        /// Returns a read-only view of the loaded lines, including comment and blank lines.
        /// </summary>
        public IEnumerable<string> GetAllLines()
        {
            return myLines.AsReadOnly();
        }
    }
}
