/*
 * Cell contract for a dynamic data grid, covering clipboard copy and paste, focusability, error
 * state, an automation id and a creation notification.
 */
namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    public interface IDynamicDataGridCellViewModel
    {
        object CopyToClipboardValue { get; }

        bool AcceptsClipboardPaste { get; }

        void ClipboardPaste(string value);

        bool IsFocusable { get; }

        bool HasErrors { get; }

        void Created();

        string AutomationId { get; }
    }
}
