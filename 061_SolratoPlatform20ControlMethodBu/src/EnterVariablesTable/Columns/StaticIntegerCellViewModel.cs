using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// Cell viewmodel for integer data that doesn't change per run, based on run parameters e.g. Cycle #.
    /// </summary>
    public class StaticIntegerCellViewModel : PropertyChangedNotifier, IEnterVariablesCellViewModel, IRevalidator
    {
        public object CopyToClipboardValue => Value;

        /// <summary>
        /// Accepts the results of pressing Paste on the clipboard.
        /// </summary>
        public bool AcceptsClipboardPaste => false;

        /// <summary>
        /// Update the cell with the copied value from the clipboard.
        /// </summary>
        public void ClipboardPaste(string value)
        {
            //Do nothing, static only
        }

        /// <summary>
        /// Is a cell that should get focus.
        /// </summary>
        public bool IsFocusable => false;

        /// <summary>
        /// Readonly integer value
        /// </summary>
        public string Value { get; }

        public StaticIntegerCellViewModel(int? value)
        {
            // A null value gives an empty cell. Digits are formatted with the current culture.
            Value = value?.ToString(CultureInfo.CurrentCulture) ?? "";
        }
        /// <summary>
        /// Errors are never raised, so subscriptions are dropped without being kept.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add
            {
                // Don't validate
            }
            remove
            {
                // Don't validate
            }
        }

        public bool HasErrors => false;

        public void Created()
        {
            // Do nothing
        }

        public void ChannelUsedChanged(bool used)
        {
            // Do nothing, static only
        }

        public void GxPStateUpdated(Common.GxP.GxpLockFlags flags)
        {
            // Do nothing
        }
        public IEnumerable GetErrors(string propertyName)
        {
            return Enumerable.Empty<string>();
        }

        public void Revalidate()
        {
            // Do nothing
        }
        public void Refresh()
        {
            // Do nothing
        }
        /// <summary>
        /// Field is editable.
        /// </summary>
        public bool IsEditable => false;

        /// <summary>
        /// Is cycle grouped.
        /// </summary>
        public bool IsPerCycle
        {
            get => false;
            set
            {
            }
        }

        public bool IsGxPMarkedForLocking
        {
            get => false;
            set
            {
            }
        }

        public bool IsGxPLocked
        {
            get => false;
            set
            {
            }
        }

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();
    }
}
