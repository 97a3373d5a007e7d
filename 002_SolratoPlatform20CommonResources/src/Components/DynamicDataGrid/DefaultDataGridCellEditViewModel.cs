using System.Linq.Expressions;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

/// <summary>
/// A view model for data grids that can be used to bind cells to properties.
/// </summary>
public class DefaultDataGridCellEditViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    /// <inheritdoc />
    /// <summary>
    /// Gets the automation id, that can be used from UI tests,
    /// to have a specific identifier for racf tests
    /// </summary>
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    private IMappedValueContainer MappedValueContainer { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultDataGridCellEditViewModel"/> class.
    /// </summary>
    /// <param name="value">
    /// Value to bind the cell to.
    /// </param>
    public DefaultDataGridCellEditViewModel(IMappedValueContainer value)
    {
        MappedValueContainer = value;
    }

    /// <summary>
    /// Gets a value indicating whether the property is locked, a lockable item can be locked by right clicking it, a locked property will show a little lock indicator in its right bottom corner.
    /// </summary>
    public virtual bool IsLocked => false;

    /// <summary>
    /// Gets a value indicating whether the property is lockable if it values is undetermined.  A lockable item can be locked by right clicking, if the value is undetermined. A locked property will show a little lock indicator in its right bottom corner.
    /// </summary>
    public virtual bool IsLockable => false;

    /// <summary>
    /// Gets whether the value is a numeric type.
    /// </summary>
    public bool IsNumeric => MappedValueContainer is { IsNumeric: true };

    /// <summary>
    /// Validate and sets the value.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <returns>
    /// True if the set is successful, otherwise false.
    /// </returns>
    protected bool ValidateAndSetValue(object value)
    {
        // Fails without calling SetValue when there is no container.
        bool validationSuccess = MappedValueContainer != null && MappedValueContainer.SetValue(value);

        // Raised even when the set fails, so the view shows the value the container still holds.
        RaisePropertyChanged(() => Value);
        return validationSuccess;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public object Value => MappedValueContainer?.Value();

    /// <summary>
    /// Used my mods that need to initialize.
    /// </summary>
    public void Created()
    {
    }

    /// <summary>
    /// Called by the table when its property changed.
    /// </summary>
    public void OnValueChanged()
    {
        RaisePropertyChanged(() => Value);
    }

    /// <summary>
    /// Gets the content that should be copied to clipboard.
    /// </summary>
    public object CopyToClipboardValue
    {
        get
        {
            if (MappedValueContainer != null)
            {
                return MappedValueContainer.CopyToClipboardValue();
            }

            return new System.Text.StringBuilder().ToString();
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the cell allows pasting.
    /// </summary>
    public bool AcceptsClipboardPaste
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Should never happen, the cell does not allow pasting from clipboard.
    /// </summary>
    /// <param name="value">
    /// The clipboard value.
    /// </param>
    public void ClipboardPaste(string value)
    {
        // left empty on purpose
    }

    /// <summary>
    /// Gets or sets a value indicating whether pressing tab in and out of this cell result in a focus change Inotify property changed for this property should be provided if the value is dynamic..
    /// </summary>
    public bool IsFocusable
    {
        get
        {
            return true;
        }
    }
}
