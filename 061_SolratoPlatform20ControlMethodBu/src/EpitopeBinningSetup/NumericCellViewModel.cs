/*
 * Edits one numeric column of an antibody row in the epitope binning grid, reading and writing the
 * row by column name as strings. The column name picks the validation limits: Concentration,
 * Dilution and Molecular weight use limits from the command, and any other name uses the
 * user-defined numeric limits. Pasted values and the value present at creation both go through the
 * Value setter, so they get the same handling as typed input.
 */
#nullable enable
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;


namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup;

public class NumericCellViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    private readonly AntibodyRow _antibodyRow;
    private readonly string _columnName;
    private readonly BaseCommand _command;

    public NumericCellViewModel(AntibodyRow antibodyRow, string columnName, BaseCommand command)
    {
        _antibodyRow = antibodyRow;
        _columnName = columnName;
        _command = command;

        IsEditable = true;
    }

    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    public bool IsEditable { get; }

    public object? CopyToClipboardValue => Value;

    public bool AcceptsClipboardPaste => true;

    public void ClipboardPaste(string value)
    {
        Value = value;
    }

    public bool IsFocusable => true;

    public void Created()
    {
        // Assigning the stored value back to itself runs it through the setter, so a value already
        // in the row is validated as soon as the cell is created.
        Value = Value;
    }

    public string Value
    {
        get => _antibodyRow.GetValue(_columnName);
        set
        {
            // Column names are compared exactly and case-sensitively; for example, "concentration"
            // does not match here and falls through to the user-defined limits branch.
            if (_columnName == "Concentration")
            {
                SetViewModelNullableDoubleProperty(value, out _, () => Value, v =>
                    {
                        // The row receives the raw string passed to the setter, not the lambda's
                        // argument v.
                        _antibodyRow.SetValue(_columnName, value);
                    },
                    v =>
                    {
                        return _command.ConcentrationValidationLimits().ValidateNullable(v);
                    }, shallValidate: true);
            }
            else if (_columnName == "Dilution")
            {
                SetViewModelNullableDoubleProperty(value, out _, () => Value, v =>
                    {
                        _antibodyRow.SetValue(_columnName, value);
                    },
                    v =>
                    {
                        return _command.DilutionValidationLimits().ValidateNullable(v);
                    }, shallValidate: true);
            }
            else if (_columnName == "Molecular weight")
            {
                SetViewModelNullableDoubleProperty(value, out _, () => Value, v =>
                    {
                        _antibodyRow.SetValue(_columnName, value);
                    },
                    v =>
                    {
                        return _command.MolecularWeightValidationLimits().ValidateNullable(v);
                    }, shallValidate: true);
            }
            else
            {
                SetViewModelNullableDoubleProperty(value, out _, () => Value, v =>
                    {
                        _antibodyRow.SetValue(_columnName, value);
                    },
                    v =>
                    {
                        // These limits come from a static member, so unlike the branches above
                        // this one does not depend on the command.
                        return BaseCommand.UserDefinedNumericValueValidationLimits().ValidateNullable(v);
                    }, shallValidate: true);
            }
        }
    }
}
