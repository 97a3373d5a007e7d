/*
 * A read-only grid cell that shows an antibody row's number formatted with the current culture; it
 * refuses paste and focus, and its Created hook does nothing.
 */
#nullable enable
using System.Globalization;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;


namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup;

public class RowNumberCellViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    private readonly AntibodyRow _antibodyRow;
    private bool _isUsed;

    public RowNumberCellViewModel(AntibodyRow antibodyRow)
    {
        _antibodyRow = antibodyRow;
        IsEditable = false;
    }

    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    public object? CopyToClipboardValue => Value;

    public bool AcceptsClipboardPaste => false;

    public void ClipboardPaste(string value)
    {
        // Do nothing
    }

    public bool IsFocusable => false;


    public bool IsEditable { get; }


    /// <summary>
    /// Every assignment raises a change notification, even when the new value equals the old one.
    /// </summary>
    public bool IsUsed
    {
        get
        {
            return _isUsed;
        }
        set
        {
            _isUsed = value;
            RaisePropertyChanged(() => IsUsed);
        }
    }

    public void Created()
    { }


    /// <summary>
    /// The value is recomputed on each read, so it follows the row's current RowNumber, and
    /// CopyToClipboardValue copies this formatted text.
    /// </summary>
    public string Value => _antibodyRow.RowNumber.ToString(CultureInfo.CurrentCulture);
}
