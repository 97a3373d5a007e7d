/*
 * Holds one read-only grid cell as a string plus a numeric flag for the dynamic data grid; pasting
 * does nothing, SetValue refuses by returning false, and copying yields the stored string.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    internal class CellValue : IMappedValueContainer
    {
        private readonly string _value;

        public bool IsNumeric { get; }

        public CellValue(string value, bool isNumeric)
        {
            _value = value;
            IsNumeric = isNumeric;
        }

        public void ClipboardPaste(string value)
        { }

        public object CopyToClipboardValue() => Value();

        public bool SetValue(object value) => false;

        public object Value() => _value;
    }
}
