/*
 * Shows a string computed by a supplied delegate in a cell that cannot be edited or pasted into.
 * Value calls the delegate on every read, so nothing is cached. Created, Revalidate, Refresh and
 * ChannelUsedChanged only raise a change notification for Value, so bindings read it again.
 * Nothing in this class adds errors, and GxP lock state is held in GxPProperties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

/// <summary>
/// A cell with read only value.
/// </summary>
public sealed class ReadonlyStringCellViewModel : IEnterVariablesCellViewModel
{
    /// <inheritdoc />
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="source">Value getter.</param>
    /// <param name="gxpState">Determines whether one of the values is GxP locked.</param>
    public ReadonlyStringCellViewModel(Func<string> source, GxpLockFlags gxpState)
    {
        // PositionCellFactory passes a closure that reads its position parameter on each call, so
        // the shown text follows later changes once a notification is raised.
        Source = source;
        PropertyChanger = new PropertyChangedModule(this);
        Errors = new DataErrorModule(this).ForProperty(nameof(Value));
        // Created after PropertyChanger, which it uses to raise its own notifications.
        Gxp = new GxPProperties(gxpState, PropertyChanger);
    }

    /// <summary>
    /// Gets the value getter.
    /// </summary>
    public Func<string> Source { get; }
    private PropertyChangedModule PropertyChanger { get; }
    private PropertyErrorModule Errors { get; }
    private GxPProperties Gxp { get; }

    /// <inheritdoc />
    public string Value => Source();

    /// <inheritdoc />
    public bool IsFocusable => true;

    /// <inheritdoc />
    public bool IsEditable => false;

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
    public bool IsPerCycle { get => false; set { } }

    /// <inheritdoc />
    public object CopyToClipboardValue => Value;

    /// <inheritdoc />
    public bool AcceptsClipboardPaste => false;

    /// <inheritdoc />
    public void ClipboardPaste(string value)
    {
    }

    /// <inheritdoc />
    public bool HasErrors => Errors.HasErrors;

    /// <inheritdoc />
    public IEnumerable GetErrors(string propertyName) => Errors.GetErrors(propertyName);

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
    public void ChannelUsedChanged(bool used)
    {
        // A change in channel use only makes the cell read its text again.
        Revalidate();
    }

    /// <inheritdoc />
    public void GxPStateUpdated(GxpLockFlags flags) => Gxp.UpdateState(flags);

    /// <inheritdoc />
    public void Created()
    {
        Revalidate();
    }

    /// <inheritdoc />
    public void Revalidate()
    {
        // No validation is done here; the text is simply read again by bindings.
        PropertyChanger.RaisePropertyChanged(nameof(Value));
    }

    /// <inheritdoc />
    public void Refresh()
    {
        PropertyChanger.RaisePropertyChanged(nameof(Value));
    }
}
