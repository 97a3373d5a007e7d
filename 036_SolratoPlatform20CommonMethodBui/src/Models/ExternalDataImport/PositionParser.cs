/*
 * Turns text into imported vial positions. A small set of reagent bottle names maps to the custom
 * reagent bottle. Any other text is read as a letter A to P followed by a 1-based number and is
 * checked against the 384-well bounds. TryParse reports failure through its return value, and
 * Parse throws FormatException instead.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public static class PositionParser
    {
        public static ImportedVialPosition Parse(string position)
        {
            ImportedVialPosition pos;
            if (TryParse(position, out pos))
            {
                return pos;
            }
            throw new System.FormatException(position + " is not a legal position");
        }

        /// <summary>
        /// Matches case-insensitively: "S1" or "Bottle" exactly, or any text starting with
        /// "Reagent".
        /// </summary>
        public static bool IsReagentBottleName(string value)
        {
            return value.Equals("S1", System.StringComparison.OrdinalIgnoreCase) || value.StartsWith("Reagent", System.StringComparison.OrdinalIgnoreCase) || value.Equals("Bottle", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Example: "b3" gives letter index 1 and number index 2, and "Reagent2" gives the custom
        /// reagent bottle. Null or empty text fails before any character is read.
        /// </summary>
        public static bool TryParse(string value, out ImportedVialPosition position)
        {
            position = null;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (IsReagentBottleName(value))
            {
                position = new ImportedVialPosition(Bottle.CustomReagent);
                return true;
            }

            var column = ParseColumn(value);
            var row = ParseRow(value);

            // Always checks against the 384-well bounds, so a letter beyond P or a number above 24
            // fails here.
            if (!IsLegalPosition(column, row, MicroplateType.Wells384))
            {
                return false;
            }
            position = new ImportedVialPosition(row, column);
            return true;    
        }

        private static bool IsLegalPosition(int column, int row, MicroplateType plateType)
        {
            return IsLegalColumn(column, plateType) && IsLegalRow(row, plateType);
        }
        
        private static bool IsLegalRow(int value, MicroplateType plateType)
        {
            return Is96WellType(plateType) ? (value >= 0 && value < 12) : (value >= 0 && value < 24);            
        }

        private static bool IsLegalColumn(int column, MicroplateType plateType)
        {
            return Is96WellType(plateType) ? (column >= 0 && column < 8) : (column >= 0 && column < 16);
        }

        private static bool Is96WellType(MicroplateType plateType)
        {
            return plateType == MicroplateType.Wells96;
        }

        /// <summary>
        /// Reads everything after the first character as a 1-based number and returns it 0-based.
        /// Text with no digits after the letter, such as "A", gives -1, which the bounds check
        /// rejects.
        /// </summary>
        private static int ParseRow(string position)
        {
            int result;
            if (!int.TryParse(position.Substring(1), out result))
            {
                return -1;
            }
            return result - 1;
        }

        /// <summary>
        /// Returns -1 for a first character outside A to P, which the bounds check then rejects.
        /// </summary>
        private static int ParseColumn(string position)
        {
            var columnNames = "ABCDEFGHIJKLMNOP";
            return columnNames.IndexOf(position.ToUpperInvariant()[0]);
        }
    }
}
