/*
 * Parses the trimmed lines of a rack position file into vials, position names and rack label
 * texts, choosing what to do from the first character of each line. Each public method first
 * checks that the line is not empty, upper-cases that character and passes the rest of the line on
 * as a sub-line context, so errors still report the source, line number and full line. Vial type
 * names are resolved through the single VialTypeMapper given to the constructor, which every
 * parsed line shares. ParseVials and ParseText throw on letters outside the allowed set but return
 * nothing for allowed letters they do not handle, so one line can be offered to both.
 */
namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Provides for parsing rack position files (.txt).
    /// </summary>
    internal sealed class VialsParser
    {
        /// <summary>
        /// Defines the characters (upper case) that are allowed in the structuring of the file.
        /// </summary>
        private const string AllowedDefinitions = "LBETCRP";

        /// <summary>
        /// Initializes a new instance of the <see cref="VialsParser"/> class.
        /// </summary>
        public VialsParser(VialTypeMapper vialTypes)
        {
            VialTypes = vialTypes ?? throw new ArgumentNullException(nameof(vialTypes));
        }

        private VialTypeMapper VialTypes { get; }
        
        /// <summary>
        /// Returns the positions from the line.
        /// </summary>
        public IEnumerable<string> ParsePositions(LineParsingContext context)
        {
            AssertLineNotEmpty(context);

            // Upper-casing lets "p" and "P" mean the same thing; indexing is in range because
            // AssertLineNotEmpty has already passed.
            char definition = char.ToUpperInvariant(context.ParseString[0]);
            // Drops the definition letter but keeps the full line, so exceptions from the
            // remainder still show the whole original text.
            LineParsingContext restOfLine = context.CreateSublineContext(1);
            StringParser parser = restOfLine.CreateParser();
            switch (definition)
            {
                case 'P':
                {
                    // Single position
                    if (PositionName.TryParse(restOfLine, out PositionName position))
                    {
                        // Returns the parsed name's string form rather than the raw remainder of
                        // the line.
                        return new[] { position.ToString() };
                    }

                    throw restOfLine.CreateException("Invalid position syntax, expected single position");
                }
                case 'R':
                {
                    // Vial range
                    string[] splits = parser.SplitStringOrThrow(restOfLine, " \t", 2,
                                                                "Invalid position range, expected line on form R[Pos1] [Pos2]");

                    // Because of short-circuiting, the end is only parsed if the start parses, and
                    // either failure gives the same message.
                    if (!PositionName.TryParse(splits[0], out PositionName start) ||
                        !PositionName.TryParse(splits[1], out PositionName end))
                    {
                        throw restOfLine.CreateException("Invalid position syntax");
                    }

                    if (start.NameType != end.NameType)
                    {
                        throw restOfLine.CreateException("start and end positions must have the same type (like 'A B' or 'A4 B5')");
                    }
                    
                    // The Select is not materialized, so the names are produced only when the
                    // caller enumerates the result.
                    return PositionName.GetNamesInRange(start, end).Select(pos => pos.ToString());
                }
            }

            // Unlike ParseVials, no allowed-letter check is made here, so any letter other than P
            // or R, including L, ends here.
            throw restOfLine.CreateException($"Unsupported definition '{definition}'");
        }
        
        
        /// <summary>
        /// Parses the specified line into a collection of <see cref="Vial"/>s, or throws an exception if the
        /// line cannot be parsed.
        /// </summary>
        /// <returns>An enumeration of vials, from the specified line</returns>
        /// <exception cref="FormatException">The line cannot correctly be parsed</exception>
        public IEnumerable<Vial> ParseVials(LineParsingContext context)
        {
            AssertLineNotEmpty(context);

            char definition = char.ToUpperInvariant(context.ParseString[0]);
            LineParsingContext restOfLine = context.CreateSublineContext(1);
            // Validation happens before the switch, so an unknown letter throws while allowed
            // letters without a case fall through to the empty result.
            AssertDefinitionIsValid(definition, context);
            switch (definition)
            {
                case 'P':
                {
                    return new[] { ParseSinglePositionDefinition(restOfLine, VialTypes) };
                }
                case 'R':
                {
                    return new PositionRangeMapper(restOfLine, VialTypes, null).DecodePositionRange();
                }
            }

            // Lines starting with L, B, E, T or C give no vials here.
            return Enumerable.Empty<Vial>();
        }
        
        private static Vial ParseSinglePositionDefinition(LineParsingContext context, VialTypeMapper vialTypeMapper)
        {
            StringParser parser = context.CreateParser();
            // Empty entries are removed, so repeated spaces or tabs are fine; "A1 100 200 x T"
            // splits into name A1, X 100, Y 200, an ignored fourth token and vial type T.
            string[] splits = parser.SplitStringOrThrow(context, " \t", 5, "Expected 5 parameters in single vial definition");
            string positionName = splits[0];
            int x = parser.ParseIntOrThrow(splits[1], "Invalid X");
            int y = parser.ParseIntOrThrow(splits[2], "Invalid Y");
            VialType wellType = vialTypeMapper.GetVialType(splits[4]);
            // splits[3] = color but no longer used

            Vial vial = new Vial(positionName, new VialDescriptor(new Point(x, y), wellType));
            // If the name does not parse, Column and Row keep their default values. Row turns the
            // 1-based number into a 0-based index, so position number 1 becomes row 0.
            if (PositionName.TryParse(positionName, out PositionName position))
            {
                vial.Column = position.LetterAsNumber;
                vial.Row = position.Number - 1;
            }

            return vial;
        }
        
        /// <summary>
        /// Parses a line from an input, if the line is considered a text-definition.
        /// </summary>
        /// <param name="context">The context for which to parse the line</param>
        /// <returns>An inumerable of rack texts.</returns>
        /// <exception cref="FormatException">The line cannot correctly be parsed</exception>
        public IEnumerable<RackText> ParseText(LineParsingContext context)
        {
            string line = context.ParseString;
            AssertLineNotEmpty(context);

            // If the line does not start with text identifier, move on
            char definition = char.ToUpperInvariant(line[0]);
                
            AssertDefinitionIsValid(definition, context);
            // Any other allowed letter is not a label line and yields no texts.
            if (definition != 'L')
            {
                return Enumerable.Empty<RackText>();
            }
            
            // The remainder must start with R, so label lines take the form "LR" followed by six
            // parameters.
            return ParseTextDefinition(context.CreateSublineContext(1));
        }
        
        private static IEnumerable<RackText> ParseTextDefinition(LineParsingContext definition)
        {
            switch (char.ToUpperInvariant(definition.ParseString[0]))
            {
                case 'R':
                {
                    return ParseTextRangeDefinition(definition.CreateSublineContext(1));
                }
                default:
                {
                    throw definition.CreateException("Only ranges of labels are currently supported");
                }
            }
        }
        
        private static IEnumerable<RackText> ParseTextRangeDefinition(LineParsingContext definition)
        {
            StringParser parser = definition.CreateParser();
            // Six tokens are needed: the first label, the last label, the start X and Y, and the X
            // and Y step per label.
            string[] splits = parser.SplitStringOrThrow(definition, " \t", 6, "label definition must be on the form [start] [end] [start pos x] [start pos y] [x increment] [y increment]");
            int xPosStart = parser.ParseIntOrThrow(splits[2], "Invalid start pos X");
            int yPosStart = parser.ParseIntOrThrow(splits[3], "Invalid start pos Y");
            int xIncrement = parser.ParseIntOrThrow(splits[4], "Invalid X increment");
            int yIncrement = parser.ParseIntOrThrow(splits[5], "Invalid Y increment");

            // Whether the range is numeric or alphabetic depends only on the first token; the
            // second token must then be of the same kind or parsing throws.
            if (parser.IsInteger(splits[0]))
            {
                // Numeric range which we support
                int start = parser.ParseIntOrThrow(splits[0], "Invalid start of integer label range");
                int end = parser.ParseIntOrThrow(splits[1], "Invalid end of integer label range");

                // Example: "1 12 10 20 5 0" gives labels "1" to "12", with X running 10, 15 … 65
                // and Y staying at 20. The count is end - start + 1, so end equal to start - 1
                // gives an empty list and a smaller end makes Enumerable.Range throw.
                return Enumerable.Range(0, end - start + 1)
                                 .Select(i => new RackText((start + i).ToString(CultureInfo.InvariantCulture), xPosStart + xIncrement * i, yPosStart + yIncrement * i))
                                 .ToList();
            }
            else
            {
                char start = parser.GetCharOrThrow(splits[0], "Expected a single character");
                char end = parser.GetCharOrThrow(splits[1], "Expected a single character");

                // Example: "A H 10 20 0 9" gives the eight labels A to H at X 10, with Y running
                // 20, 29 … 83. Characters are stepped by their code values.
                return Enumerable.Range(0, end - start + 1)
                                 .Select(i => new RackText(((char)(start + i)).ToString(CultureInfo.InvariantCulture), xPosStart + xIncrement * i, yPosStart + yIncrement * i))
                                 .ToList();
            }
        }
        
        private static void AssertDefinitionIsValid(char definition, IExceptionFactory exceptionFactory)
        {
            // The letter has already been upper-cased by the caller, so it is compared against the
            // upper-case set only.
            if (!AllowedDefinitions.Contains(definition))
            {
                throw exceptionFactory.CreateException($"Unsupported definition '{definition}'");
            }
        }
        
        private static void AssertLineNotEmpty(LineParsingContext context)
        {
            // Lines are trimmed when loaded, so a line of only whitespace also fails here.
            if (context.ParseString.Length < 1)
            {
                throw context.CreateException("Line must contain at least one character");
            }
        }
    }
}
