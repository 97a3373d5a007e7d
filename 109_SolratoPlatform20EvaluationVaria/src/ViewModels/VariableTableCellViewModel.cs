/*
 * Base for one editable grid cell in which the single abstract Value serves as the clipboard copy
 * value, the paste target and the text form; each instance gets its own automation id once, when
 * it is created.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public abstract class VariableTableCellViewModel : PropertyChangedNotifier, IVariableEditorCellViewModel, IDynamicDataGridCellViewModel
    {
        public abstract string Value { get; set; }

        // IDynamicDataGridCellViewModel
        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => true;

        public void Created()
        {
        }

        public virtual bool IsFocusable => true;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();
        public bool IsNumeric { get; set;}

        public void ClipboardPaste(string value)
        {
            // A paste goes through the Value setter, so it is handled the same way as a typed
            // edit.
            Value = value;
        }

        public override string ToString() => Value;
        public virtual bool HasErrors => false;
    }
}
