/*
 * Read-only value cell for the cycle run list. The text is fixed when the cell is built, and
 * numbers are formatted with the current culture and flagged as numeric. Paste, focus and error
 * reporting are disabled.
 */
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Cell viewmodel, with just a value (string or integer) column in the cycle run list.
    /// </summary>
    internal class CycleRunListCellViewModel : PropertyChangedNotifier, IDynamicDataGridCellViewModel
    {
        public string Value { get; private set; }

        public bool IsNumeric { get; private set; }

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => false;

        public bool IsFocusable => false;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        /// <summary>
        /// Gives an empty, non-numeric value; the column base class keeps one of these as its
        /// shared empty cell.
        /// </summary>
        public CycleRunListCellViewModel() : this("", false) { }

        public CycleRunListCellViewModel(string value) : this(value, false) { }

        public CycleRunListCellViewModel(int value) : this(value.ToString(CultureInfo.CurrentCulture), true) { }

        /// <summary>
        /// Uses the current culture, so for example 1234.5 becomes "1234,5" under a culture that
        /// uses a decimal comma, and the value is still marked numeric.
        /// </summary>
        public CycleRunListCellViewModel(double value) : this(value.ToString(CultureInfo.CurrentCulture), true) { }

        public CycleRunListCellViewModel(string value, bool isNumeric)
        {
            Value = value;
            IsNumeric = isNumeric;
        }

        /// <summary>
        /// Paste leaves Value unchanged, which matches AcceptsClipboardPaste being false.
        /// </summary>
        public void ClipboardPaste(string value)
        {
            //Do nothing, static only
        }

        public bool HasErrors => false;

        public void Created()
        {
            // Do nothing
        }
    }
}
