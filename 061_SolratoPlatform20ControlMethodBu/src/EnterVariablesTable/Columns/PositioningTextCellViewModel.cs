using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// Base class for a SSLV cell ViewModel that represents some sort of Positioning operation.
    /// </summary>
    internal abstract class PositioningTextCellViewModel : ValidationBase, IEnterVariablesCellViewModel, IRevalidator
    {
        /// <summary>
        /// The copied text is the subclass's display value, so copying works even though pasting is
        /// refused.
        /// </summary>
        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => false;

        public void ClipboardPaste(string value)
        {
            // Do nothing - not var or editable for all of these
        }

        /// <summary>
        /// Is a cell that should get focus.
        /// </summary>
        public bool IsFocusable => true;

        /// <summary>
        /// Is cycle grouped.
        /// </summary>
        public bool IsPerCycle
        {
            // This cell type is never grouped per cycle, so the setter ignores whatever the grid
            // assigns.
            get => false;
            set
            {
            }
        }

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public void Created()
        {
        }

        /// <summary>
        /// Called when system or channel used changes.
        /// </summary>
        public void ChannelUsedChanged(bool used)
        {
        }

        public void GxPStateUpdated(GxpLockFlags flags)
        {
        }

        /// <summary>
        /// There is no user input to check, so revalidation has nothing to do and errors never
        /// change from here.
        /// </summary>
        public void Revalidate()
        {
        }

        public virtual void Refresh()
        {
            // Do nothing
        }

        /// <summary>
        /// Reports editable even though pasting is refused and Value has no setter; any editing has
        /// to come from elsewhere, not from this base class.
        /// </summary>
        public bool IsEditable => true;

        public abstract string Value { get; }
        public abstract bool IsGxPMarkedForLocking { get; set; }
        public abstract bool IsGxPLocked { get; set; }
    }
}
