/*
 * Edits a solution parameter as plain text, using explicit conversions between string and Solution
 * in Value. The Value setter writes the parameter and raises a change notification, but does not
 * validate. Editability starts from the variable flag and is recomputed in ChannelUsedChanged, and
 * paste is accepted only while the cell is editable. Revalidate runs the parameter's validation
 * through ValidationErrorProcessor and replaces the cell's errors with the resulting messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

/// <summary>
/// A solution cell view model.
/// </summary>
public sealed class SolutionCell : IEnterVariablesCellViewModel
{
    /// <inheritdoc />
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    /// <summary>
    /// Observable backing store for IsEditable, so the recomputation in ChannelUsedChanged reaches
    /// bindings.
    /// </summary>
    private readonly PropertyChangeProperty<bool> _isEditable;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    /// <param name="processor">Error processor.</param>
    /// <param name="gxpState">Determines whether one of the values is GxP locked.</param>
    /// <param name="isCurrentlVariable">Determines whether the cell is currently variable.</param>
    public SolutionCell(
        IParameter<Solution> parameter,
        ValidationErrorProcessor processor,
        GxpLockFlags gxpState,
        bool isCurrentlVariable)
    {
        Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        Processor = processor ?? throw new ArgumentNullException(nameof(processor));
        IsCurrentlVariable = isCurrentlVariable;
        Errors = new DataErrorModule(this).ForProperty(nameof(Value));
        PropertyChanger = new PropertyChangedModule(this);
        // Needs PropertyChanger, which is created just above.
        Gxp = new GxPProperties(gxpState, PropertyChanger);
        // Editability starts from the variable flag alone, without regard to channel use, until
        // ChannelUsedChanged is called.
        _isEditable = PropertyChanger.CreateProperty(isCurrentlVariable, nameof(IsEditable));
    }

    private IParameter<Solution> Parameter { get; }
    private ValidationErrorProcessor Processor { get; }
    /// <summary>
    /// Determines whether the cell is currently variable.
    /// </summary>
    public bool IsCurrentlVariable { get; }

    private PropertyErrorModule Errors { get; }
    private PropertyChangedModule PropertyChanger { get; }
    private GxPProperties Gxp { get; }

    /// <summary>
    /// Gets the maximum length of the text field.
    /// </summary>
    public int MaxTextFieldLength => 50;

    /// <summary>
    /// Gets the is create new cycle row.
    /// </summary>
    public int IsCreateNewCycleRow => Parameter.Key.Cycle < 0 ? 1 : 0;

    /// <inheritdoc />
    public bool IsEditable
    {
        get => _isEditable.Value;
        private set => _isEditable.Value = value;
    }

    /// <inheritdoc />
    public bool IsGxPMarkedForLocking
    {
        get => Gxp.IsGxPMarkedForLocking;
        set => Gxp.IsGxPMarkedForLocking = value;
    }

    /// <inheritdoc />
    public bool IsGxPLocked
    {
        get => Gxp.IsGxPLocked;
        set => Gxp.IsGxPLocked = value;
    }
    /// <inheritdoc />
    public object CopyToClipboardValue => Value;

    /// <inheritdoc />
    public bool AcceptsClipboardPaste => IsEditable;

    /// <inheritdoc />
    public bool IsFocusable => true;

    /// <inheritdoc />
    public bool HasErrors => Errors.HasErrors;

    /// <inheritdoc />
    public bool IsPerCycle { get => false; set { } }

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged
    {
        add => PropertyChanger.PropertyChanged += value;
        remove => PropertyChanger.PropertyChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
        add => Errors.ErrorsChanged += value;
        remove => Errors.ErrorsChanged -= value;
    }

    /// <inheritdoc />
    public string Value
    {
        // Read through an explicit Solution-to-string conversion.
        get => (string)Parameter.Get();
        set
        {
            // Writes without validation; errors change only when Revalidate runs.
            Parameter.Set((Solution)value);
            PropertyChanger.RaisePropertyChanged(nameof(Value));
        }
    }

    /// <inheritdoc />
    public void ChannelUsedChanged(bool used)
    {
        // A cell is editable only when both conditions hold; for example, a variable cell on an
        // unused channel becomes read-only.
        IsEditable = used && IsCurrentlVariable;
        PropertyChanger.RaisePropertyChanged(nameof(Value));
    }

    /// <inheritdoc />
    public void ClipboardPaste(string value)
    {
        // Goes through the Value setter, so a paste writes the parameter and notifies the same way
        // typing does.
        Value = value;
    }

    /// <inheritdoc />
    public void Created()
    {
        Revalidate();
    }

    /// <inheritdoc />
    public IEnumerable GetErrors(string propertyName)
    {
        return Errors.GetErrors(propertyName);
    }

    /// <inheritdoc />
    public void GxPStateUpdated(GxpLockFlags flags) => Gxp.UpdateState(flags);

    /// <inheritdoc />
    public void Revalidate()
    {
        // The processor turns the parameter's validation results into messages, which replace all
        // earlier errors.
        IEnumerable<string> errors = Processor.ProcessErrors(Parameter.Validate());
        Errors.ClearAndAddNewErrors(errors);
    }

    /// <inheritdoc />
    public void Refresh()
    {
        // Only notifies; unlike Revalidate, it does not run validation.
        PropertyChanger.RaisePropertyChanged(nameof(Value));
    }
}
