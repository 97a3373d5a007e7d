/*
 * Base for editable text cells in the enter-variables table. Subclasses override Value and
 * IsEditable, while this class pastes clipboard text through the Value setter when the cell is
 * editable. The two GxP lock flags raise change notifications only on a real change, and
 * GxPStateUpdated maps a flag set onto them. Created, ChannelUsedChanged, Revalidate and Refresh
 * are empty virtual hooks for subclasses to fill.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// Base class for a SSLV cell ViewModel that represents a simple editable text value. Allowed to move up/down.
    /// </summary>
    internal abstract class TextCellViewModel : ValidationBase, IEnterVariablesCellViewModel, IRevalidator
    {
        public static int MaxTextFieldLength => 50;

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => true;

        /// <summary>
        /// If editable, update the value using the contents of the clipboard
        /// </summary>
        public void ClipboardPaste(string value)
        {
            // Paste is dropped when IsEditable is false; because IsEditable is virtual, the
            // subclass's own rule (for example one that also checks channel use) decides.
            if (!IsEditable)
                return;

            Value = value;
        }

        public bool IsFocusable => true;

        public virtual string Value { get; set; }

        public virtual bool IsEditable { get; set; }

        public bool IsPerCycle
        {
            get => false;
            set { }
        }

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public virtual void Created()
        {
        }

        public virtual void ChannelUsedChanged(bool used)
        {
        }

        private bool _isGxPMarkedForLocking;
        /// <summary>
        /// Virtual so a subclass can also forward the flag to child view models; IsGxPLocked below
        /// is not virtual.
        /// </summary>
        public virtual bool IsGxPMarkedForLocking
        {
            get => _isGxPMarkedForLocking;
            set
            {
                // An equal value returns early, so no change notification is raised for a repeated
                // assignment.
                if (_isGxPMarkedForLocking == value)
                    return;
                _isGxPMarkedForLocking = value;
                RaisePropertyChanged(() => IsGxPMarkedForLocking);
            }
        }

        private bool _isGxPLocked;
        public bool IsGxPLocked
        {
            get => _isGxPLocked;
            set
            {
                if (_isGxPLocked == value)
                    return;
                _isGxPLocked = value;
                RaisePropertyChanged(()=>  IsGxPLocked);
            }
        }

        public virtual void GxPStateUpdated(Common.GxP.GxpLockFlags flags)
        {
            // Each flag is tested on its own: a set holding both MarkedForLocking and Locked makes
            // both properties true, while an empty set makes both false.
            IsGxPMarkedForLocking = flags.HasFlag(Common.GxP.GxpLockFlags.MarkedForLocking);
            IsGxPLocked = flags.HasFlag(Common.GxP.GxpLockFlags.Locked);
        }

        public virtual void Revalidate()
        {
        }

        public virtual void Refresh()
        {
        }
    }
}
