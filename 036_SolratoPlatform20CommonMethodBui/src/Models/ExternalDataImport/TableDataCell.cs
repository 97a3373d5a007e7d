/*
 * Holds one imported table cell. The constructor parses the raw text once into every
 * interpretation the import may need: a number, an integer and a plate position. It also records
 * whether the cell is selected, included or a header. ValidateContent checks the text length only
 * for selected, non-header, non-empty cells.
 */
using System.Globalization;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class TableDataCell : IImportDataGridCellModelCallback
    {
        public int MaxAllowedNumberOfCharacters { get; private set; }
        public string Value { get; private set; }

        public bool IsNumeric { get; private set; }
        public bool IsNullableNumeric { get; private set; }
        public double DoubleValue { get; private set; }
        public double? NullableDoubleValue { get; private set; }

        public bool IsInteger { get; private set; }
        public int IntegerValue { get; private set; }

        public bool IsLegalPosition { get; private set; }
        public bool IsLegal96Position { get; private set; }
        public ImportedVialPosition PlatePosition { get; private set; }

        public bool IsHeaderCell { get; set; }
        public bool IsSelectedForImport { get; set; }
        public bool IsIncluded { get; set; }

        public TableDataCell(string value, int maxAllowedNumberOfCharacters)
        {
            Value = value;
            MaxAllowedNumberOfCharacters = maxAllowedNumberOfCharacters;

            double doubleValue;
            // Parses with the current culture and any number style, so "1,5" can be numeric under
            // one culture and not under another. A failed parse leaves DoubleValue at 0.
            IsNumeric = double.TryParse(Value, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out doubleValue);
            DoubleValue = doubleValue;

            if (IsNumeric)
            {
                NullableDoubleValue = DoubleValue;
                IsNullableNumeric = true;
            }
            else
            {
                NullableDoubleValue = null;
                // An empty or null cell counts as a nullable number with a null value, but it is
                // not numeric.
                IsNullableNumeric = string.IsNullOrEmpty(Value);
            }

            int result;
            IsInteger = int.TryParse(Value, out result);
            IntegerValue = result;

            ImportedVialPosition portPosition;
            IsLegalPosition = PositionParser.TryParse(Value, out portPosition);
            PlatePosition = portPosition;
            // A legal position is narrowed to the 96-well bounds with Column below 8 and Row below
            // 12. Bottle positions fall under the same test.
            IsLegal96Position = IsLegalPosition && portPosition.Column < 8 && portPosition.Row < 12;


            IsIncluded = false;
        }

        public StringValidationResult ValidateContent()
        {
            // Only selected, non-header, non-empty cells are checked. Example: with a limit of 10,
            // a selected 12-character data cell fails, while the same text in a header cell
            // passes.
            var isNotTooLong = !IsSelectedForImport || IsHeaderCell || string.IsNullOrEmpty(Value) || Value.Length <= MaxAllowedNumberOfCharacters;
            var validationProblemType = isNotTooLong
                ? StringValidationProblemType.None
                : StringValidationProblemType.ContentCanNotContainMoreCharacters;
            return new StringValidationResult(isNotTooLong, true, MaxAllowedNumberOfCharacters, validationProblemType);
        }
    }
}
