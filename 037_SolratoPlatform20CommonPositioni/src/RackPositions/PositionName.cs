/*
 * Parses rack position names of the forms letter, number, or letter followed by number (such as
 * "C", "12" or "B7"), and expands a range definition into a list of vials with coordinates plus a
 * vial grid. PositionRangeMapper parses an eight-token definition into two PositionName endpoints,
 * start coordinates and step deltas, then walks from the start name to the end name with a cloned,
 * mutable PositionName cursor. Each visited name becomes a Vial at the current coordinates, is
 * added to a Vials collection and handed to a VialsGrid builder, and the coordinates advance by
 * the deltas. Both results are computed once in the mapper's constructor and stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    /// <summary>
    /// A mutable value holding a parsed name: the increment methods change the letter and number in
    /// place, so callers that keep a name while iterating store a Clone.
    /// </summary>
    class PositionName
    {
        /// <summary>
        /// Letter and Number are one-dimensional positions, while LetterNumber is a two-dimensional
        /// position where the letter and the number can each vary.
        /// </summary>
        public enum PositionNameType { Letter, Number, LetterNumber};
        public enum PositionDirection { Letter, Number };

        /// <summary>
        /// Holds the normalized input text and is never updated by the increment methods, so after
        /// incrementing, Name still shows the starting text while FormattedName shows the current
        /// position.
        /// </summary>
        private string _name;
        /// <summary>
        /// The value '\0' marks a name with no letter.
        /// </summary>
        private char _letter;
        private int _number;

        public PositionNameType NameType { get; private set; }
        public string Name { get { return _name; } }
        public char Letter { get { return _letter; } }
        public int Number { get { return _number; } }
        public string FormattedName
        {
            get
            {
                return FormatName(_letter, _number);
            }
        }

        /// <summary>
        /// Copies the fields directly without reparsing, which lets Clone keep a cursor's
        /// already-incremented letter and number.
        /// </summary>
        private PositionName(string name, char letter, int number, PositionNameType nameType)
        {
            _name = name;
            _letter = letter;
            _number = number;
            NameType = nameType;
        }

        /// <summary>
        /// Throws ArgumentException for null, whitespace or unparsable input.
        /// </summary>
        public PositionName(string positionName)
        {
            if (string.IsNullOrWhiteSpace(positionName))
            {
                throw new ArgumentException("Invalid position name: may not be null or whitespace");
            }

            // Trimming and invariant upper-casing make " b7 " parse like "B7", so lowercase
            // letters are caught by the 'A' to 'Z' check.
            positionName = positionName.Trim().ToUpperInvariant();
            _name = positionName;

            char firstChar = positionName[0];
            if ((firstChar >= 'A') && (firstChar <= 'Z'))
            {
                _letter = firstChar;
                NameType = PositionNameType.Letter;

                // A lone letter leaves _number at its default of 0, but anything after the letter
                // must be a whole integer, so "B7" gives letter 'B' and number 7 while "B7X"
                // throws.
                if (positionName.Length > 1)
                {
                    if (!int.TryParse(positionName.Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _number))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, @"Invalid number in letter+number position name: ""{0}""", positionName));
                    }
                    NameType = PositionNameType.LetterNumber;
                }
            }
            else
            {
                // A name that does not start with A-Z must be entirely an integer, so "12" gives
                // number 12.
                if (!int.TryParse(positionName, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _number))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, @"Invalid number in position name: ""{0}""", positionName));
                }
                _letter = '\0';
                NameType = PositionNameType.Number;
            }
        }

        /// <summary>
        /// Zero-based letter index, 'A' giving 0; a name without a letter gives 0.
        /// </summary>
        public int LetterAsNumber => _letter == '\0' ? 0 : _letter - 'A';

        public override string ToString() => FormattedName;

        /// <summary>
        /// Only ArgumentException is caught, which covers every rejection the constructor raises,
        /// including null or whitespace input.
        /// </summary>
        public static bool TryParse(string positionName, out PositionName position)
        {
            try
            {
                position = new PositionName(positionName);
                return true;
            }
            catch (ArgumentException)
            {
                position = null;
                return false;
            }
        }

        /// <summary>
        /// All names from start to end inclusive, stepped as a range definition steps them: letters
        /// outermost and numbers innermost for letter+number names, so "A1".."B2" gives A1, A2, B1, B2.
        /// </summary>
        public static IEnumerable<PositionName> GetNamesInRange(PositionName start, PositionName end)
        {
            var names = new List<PositionName>();
            // Letter and Number ranges advance one step at a time with Increment, and
            // IsLessOrEqualTo throws if end is a different kind of name.
            if (start.NameType != PositionNameType.LetterNumber)
            {
                for (PositionName name = start.Clone(); name.IsLessOrEqualTo(end); name.Increment())
                {
                    // A clone is stored because the loop variable keeps being incremented.
                    names.Add(name.Clone());
                }
                return names;
            }
            for (PositionName letter = start.Clone(); letter.Letter <= end.Letter; letter.IncrementLetter())
            {
                // Each letter restarts from start's number because it clones the letter cursor, so
                // "B1".."C3" yields B1, B2, B3, C1, C2, C3.
                for (PositionName name = letter.Clone(); name.Number <= end.Number; name.IncrementNumber())
                {
                    names.Add(name.Clone());
                }
            }
            return names;
        }

        // For unit test purposes
        public PositionName Clone()
        {
            return new PositionName(_name, _letter, _number, NameType);
        }

        public void IncrementNumber()
        {
            _number++;
        }

        /// <summary>
        /// Only names that have a letter can be advanced this way; for example, letter 'B' becomes
        /// 'C'.
        /// </summary>
        public void IncrementLetter()
        {
            if (_letter == '\0')
            {
                throw new ArithmeticException("Increment Letter not supported for number positions");
            }
            _letter++;
        }

        /// <summary>
        /// Letter names step the letter, while both Number and LetterNumber names step the number,
        /// so a LetterNumber cursor moved this way keeps its letter.
        /// </summary>
        public void Increment()
        {
            if (NameType == PositionNameType.Letter)
            {
                IncrementLetter();
            }
            else
            {
                IncrementNumber();
            }
        }

        /// <summary>
        /// Both names must be the same kind, and the comparison uses character order for letters
        /// and integer order for numbers.
        /// </summary>
        public bool IsLessOrEqualTo(PositionName other)
        {
            if (NameType != other.NameType)
            {
                throw new ArgumentException("Incompatible positionName objects");
            }

            if (NameType == PositionNameType.Letter)
            {
                return _letter <= other.Letter;
            }
            else if (NameType == PositionNameType.Number)
            {
                return _number <= other._number;
            }
            else // LetterNumber
            {
                // Both parts must be within the bound, so for end B2, the names A1 and B2 count as
                // less or equal while A3 does not.
                return (_letter <= other.Letter) && (_number <= other._number);
            }
        }

        /// <summary>
        /// Counts positions inclusively from this name to other along one direction, in either
        /// order. Both names must be the same kind and the direction must suit that kind, while
        /// LetterNumber names accept either direction.
        /// </summary>
        public int NumberOfPositions(PositionName other, PositionDirection direction)
        {
            if (NameType != other.NameType)
            {
                throw new ArgumentException("Incompatible positionName objects");
            }

            if (((direction == PositionDirection.Letter) && (NameType == PositionNameType.Number)) ||
                ((direction == PositionDirection.Number) && (NameType == PositionNameType.Letter)))
            {
                throw new ArgumentException("Position direction vs. type mismatch");
            }

            // 'A' to 'D' gives 'D' - 'A' + 1 = 4, and so does 'D' to 'A'.
            if (direction == PositionDirection.Letter)
            {
                if (other.Letter > Letter)
                {
                    return other.Letter - Letter + 1;
                }
                return Letter - other.Letter + 1;
            }

            // Numbers 5 and 2 give 5 - 2 + 1 = 4, whichever comes first.
            if (other.Number > Number)
            {
                return other.Number - Number + 1;
            }
            return Number - other.Number + 1;
        }

        /// <summary>
        /// Chooses the direction from this name's kind, so it only supports one-dimensional names.
        /// </summary>
        public int NumberOfPositions(PositionName other)
        {
            if (NameType == PositionNameType.Letter)
            {
                return NumberOfPositions(other, PositionDirection.Letter);
            }

            if (NameType == PositionNameType.Number)
            {
                return NumberOfPositions(other, PositionDirection.Number);
            }

            throw new ArgumentException("Not supported for letter + number positions");
        }

        /// <summary>
        /// Builds the display text: 'B' with 12 gives "B12" and '\0' with 7 gives "7". A zero
        /// number is left out, so a letter-only name formats as just its letter.
        /// </summary>
        public static string FormatName(char letter, int number)
        {
            var result = new System.Text.StringBuilder();
            if (letter != '\0')
            {
                result.Append(letter);
            }
            if (number != 0)
            {
                result.Append(number.ToString(NumberFormatInfo.InvariantInfo));
            }
            return result.ToString();
        }
    }

    /// <summary>
    /// Builds the vials for one range definition of a rack; the constructor does all parsing and
    /// decoding, so the fields do not change afterwards.
    /// </summary>
    class PositionRangeMapper
    {
        private PositionName _fromPos;
        private PositionName _toPos;
        private int _x;
        private int _y;
        private int _z;
        private int _deltaX;
        private int _deltaY;
        private VialType _vialType;
        private Rack _rack;
        private VialsGrid _grid;
        private Vials _vials;

        /// <summary>
        /// Validates each token in order and stops at the first bad one with an ArgumentException;
        /// the vial type is resolved only after all the numeric and delta checks pass.
        /// </summary>
        private void ParseParameters(string fromName, string toName, string xString, string yString, string zString,
            string deltaXString, string deltaYString, string vialTypeString, VialTypeMapper mapper, Rack associatedWithRack)
        {
            _fromPos = new PositionName(fromName);
            _toPos = new PositionName(toName);

            // Make sure we generate the same set of position names for fromPos as toPos
            if (_toPos.NameType != _fromPos.NameType)
            {
                throw new ArgumentException("Mismatch between from and to position");
            }
            if (!int.TryParse(xString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _x))
            {
                throw new ArgumentException("Invalid X position");
            }
            if (!int.TryParse(yString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _y))
            {
                throw new ArgumentException("Invalid Y position");
            }
            if (!int.TryParse(zString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _z))
            {
                throw new ArgumentException("Invalid Z position");
            }
            if (!int.TryParse(deltaXString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _deltaX))
            {
                throw new ArgumentException("Invalid deltaX position");
            }
            if (!int.TryParse(deltaYString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out _deltaY))
            {
                throw new ArgumentException("Invalid deltaY position");
            }

            // A one-dimensional range steps along a single axis, so exactly one of deltaX and
            // deltaY must be non-zero.
            if ((_fromPos.NameType == PositionName.PositionNameType.Letter) ||
                (_fromPos.NameType == PositionName.PositionNameType.Number))
            {
                if ((_deltaX != 0) && (_deltaY != 0))
                {
                    throw new ArgumentException("Only one delta value is allowed");
                }
                if ((_deltaX == 0) && (_deltaY == 0))
                {
                    throw new ArgumentException("One delta value is required");
                }
            }
            else // Letter and Number
            {
                // In two-dimensional ranges the letter drives X and the number drives Y, so a
                // delta may be zero only when that part is the same in the from and to names.
                if ((_deltaX == 0) && (_fromPos.Letter != _toPos.Letter))
                {
                    throw new ArgumentException("A deltaX value is required when the from and to position letters differs");
                }
                if ((_deltaY == 0) && (_fromPos.Number != _toPos.Number))
                {
                    throw new ArgumentException("A deltaY value is required when the from and to position numbers differs");
                }
            }

            _vialType = mapper.GetVialType(vialTypeString);
            _rack = associatedWithRack;
        }

        /// <summary>
        /// Expects exactly eight whitespace-separated tokens: from name, to name, x, y, z, deltaX,
        /// deltaY and vial type, for example "A1 B2 100 50 0 10 5" followed by the vial type.
        /// </summary>
        public PositionRangeMapper(string definition, VialTypeMapper mapper, Rack associatedWithRack)
        {
            // Splitting on spaces and tabs with empty entries removed lets tokens be separated by
            // any run of blanks.
            string[] args = definition.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (args.Length < 8)
            {
                throw new ArgumentException("Missing parameter");
            }
            if (args.Length > 8)
            {
                throw new ArgumentException("Too many parameters");
            }

            ParseParameters(args[0], args[1], args[2], args[3], args[4], args[5], args[6], args[7], mapper, associatedWithRack);
            // Decoding reads the fields that ParseParameters sets, so it must run after that call.
            _vials = DoDecodePositionRange(out _grid);
        }

        /// <summary>
        /// Walks the one-dimensional range: with from "1", to "3", x 10, y 20, deltaX 0 and deltaY
        /// 5, it creates vial 1 at (10,20), vial 2 at (10,25) and vial 3 at (10,30).
        /// </summary>
        private Vials DecodeOneDimensionPositionRange(out VialsGrid grid)
        {
            var gridBuilder = new VialsGrid.VialsGridBuilder(_fromPos, _toPos, _deltaX, _deltaY);
            Vials vialsBuilder = new Vials();

            int x, y;

            x = _x;
            y = _y;

            // Vial names come from FormattedName because the cursor's Name keeps the starting text
            // after each Increment.
            for (PositionName nextPos = _fromPos.Clone(); nextPos.IsLessOrEqualTo(_toPos); nextPos.Increment())
            {
                // Create a new vial using the current x,y and then step the coordinates using deltaX and deltaY
                Vial vial = new Vial(nextPos.FormattedName, x, y, _vialType, _rack);
                vialsBuilder.Add(vial);
                y += _deltaY;
                x += _deltaX;

                // SetCurrentVial runs before NextColumn and NextRow, so the builder receives each
                // vial before it is advanced for the next step.
                gridBuilder.SetCurrentVial(vial);
                gridBuilder.NextColumn();
                gridBuilder.NextRow();
            }

            grid = gridBuilder.Build();
            return vialsBuilder;
        }

        /// <summary>
        /// Uses letters as the outer loop stepping X and numbers as the inner loop stepping Y:
        /// A1..B2 starting at (0,0) with deltaX 10 and deltaY 5 gives A1 (0,0), A2 (0,5), B1 (10,0)
        /// and B2 (10,5).
        /// </summary>
        private Vials DecodeTwoDimensionalPositionRange(out VialsGrid grid)
        {
            var gridBuilder = new VialsGrid.VialsGridBuilder(_fromPos, _toPos, _deltaX, _deltaY);
            Vials vialsBuilder = new Vials();
            int currentX = _x;

            for (PositionName firstDimPos = _fromPos.Clone(); firstDimPos.Letter <= _toPos.Letter; firstDimPos.IncrementLetter())
            {
                // Y restarts at the start y for every letter, and the builder's row is reset
                // alongside it.
                int currentY = _y;
                gridBuilder.ResetRow();

                for (PositionName secondDimPos = firstDimPos.Clone(); secondDimPos.Number <= _toPos.Number; secondDimPos.IncrementNumber())
                {
                    // Create a new vial using the current x,y and then step y coordinate using deltaY
                    // After a row is complete (determined by the second dimension of the range)
                    // increment the x coordinate using deltaX
                    Vial vial = new Vial(secondDimPos.FormattedName, currentX, currentY, _vialType, _rack);
                    vialsBuilder.Add(vial);
                    currentY += _deltaY;

                    gridBuilder.SetCurrentVial(vial);
                    gridBuilder.NextRow();
                }
                // X advances once per letter, after all of that letter's numbers have been placed.
                currentX += _deltaX;
                gridBuilder.NextColumn();
            }

            grid = gridBuilder.Build();
            return vialsBuilder;
        }

        /// <summary>
        /// Only the from name is checked, because ParseParameters has already required the to name
        /// to be the same kind.
        /// </summary>
        internal bool IsOneDimensionalPositionRange()
        {
            if ((_fromPos.NameType == PositionName.PositionNameType.Number) ||
                (_fromPos.NameType == PositionName.PositionNameType.Letter))
            {
                return true;
            }
            return false;
        }


        private Vials DoDecodePositionRange(out VialsGrid grid)
        {
            if (IsOneDimensionalPositionRange())
            {
                return DecodeOneDimensionPositionRange(out grid);
            }
            return DecodeTwoDimensionalPositionRange(out grid);
        }

        // To support unit tests
        internal Vials DecodePositionRange()
        {
            // Returns the vials decoded in the constructor; no decoding happens here.
            return _vials;
        }

        // To support unit tests
        internal VialsGrid DecodeVialGrid()
        {
            return _grid;
        }

    }
}
