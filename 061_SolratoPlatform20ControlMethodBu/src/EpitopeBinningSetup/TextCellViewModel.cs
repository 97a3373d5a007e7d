/*
 * An editable grid cell for a free-text column of an antibody row, reading and writing the row by
 * column name. Typed values, pasted values and the value present at creation all pass through the
 * Value setter, which validates against the user-defined text limits.
 */
#nullable enable
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;


namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup;

public class TextCellViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    private readonly AntibodyRow _antibodyRow;
    private readonly string _columnName;

    public TextCellViewModel(AntibodyRow antibodyRow, string columnName)
    {
        _antibodyRow = antibodyRow;
        _columnName = columnName;

        // A fixed 50-character limit exposed as a property; the setter's validation uses
        // UserDefinedTextValueValidationLimits and does not read this value.
        MaxTextFieldLength = 50;
        IsEditable = true;
    }

    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();


    public bool IsEditable { get; }


    public int MaxTextFieldLength { get; }


    public object? CopyToClipboardValue => Value;


    public bool AcceptsClipboardPaste => true;


    public void ClipboardPaste(string value)
    {
        Value = value;
    }

    public bool IsFocusable => true;


    public void Created()
    {
        // Assigning the stored value back to itself runs setter validation on text already in the
        // row when the cell is created.
        Value = Value;
    }


    public string Value
    {
        get => _antibodyRow.GetValue(_columnName);
        set
        {
            // trimValueSatToModel is passed as false, so the helper is told not to trim the value
            // written to the model; text uses Validate rather than ValidateNullable.
            SetViewModelStringProperty(value, out _, () => Value, v =>
                {
                    // Stores the lambda's v, so whatever transformation the helper applies to v
                    // reaches the row.
                    _antibodyRow.SetValue(_columnName, v);
                },
                v => BaseCommand.UserDefinedTextValueValidationLimits().Validate(v),
                shallValidate: true,
                trimValueSatToModel: false);
        }
    }
}
