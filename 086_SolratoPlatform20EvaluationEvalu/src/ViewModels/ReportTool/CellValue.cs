/*
 * Wraps one string as a grid cell that can be read and copied but not edited. A paste is ignored
 * and every attempt to set a value is refused.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    internal class CellValue : IMappedValueContainer
    {
        public bool IsNumeric { get; }

        private readonly string _value;

        public CellValue(string value, bool isNumeric) {
            _value = value;
            IsNumeric = isNumeric;
        }

        public void ClipboardPaste(string value)
        {}

        public object CopyToClipboardValue() {
            return Value();
        }

        /// <summary>
        /// Returning false rejects every edit, so the cell keeps the string it was built with.
        /// </summary>
        public bool SetValue(object value) {
            return false;
        }

        public object Value() {
            return _value;
        }
    }
}
