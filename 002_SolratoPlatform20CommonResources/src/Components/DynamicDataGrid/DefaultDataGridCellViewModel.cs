using System.Linq.Expressions;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

/// <inheritdoc />
/// <summary>
/// A view model that should be bound to views that uses a DynamicDataGrid
/// </summary>
public class DefaultDataGridCellViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    /// <inheritdoc />
    /// <summary>
    /// Gets the automation id, that can be used from UI tests,
    /// to have a specific identifier for racf tests
    /// </summary>
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    private IMappedValueContainer MappedValueContainer { get;  }

    /// <summary>
    /// Is used to determine if the cell is lockable (if the lock symbol is shown in the corner)
    /// </summary>
    public bool IsLockable { get; } 

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultDataGridCellViewModel"/> class.
    /// </summary>
    /// <param name="value">
    /// Value to bind the cell to.
    /// </param>
    /// <param name="showAsLockable">
    /// Is used to determine if the cell is lockable (if the lock symbol is shown in the corner). The property can only be true for regular System.Double property types without a unit or Measured&lt;Unit&gt;.
    /// </param>
    public DefaultDataGridCellViewModel(IMappedValueContainer value, bool showAsLockable)
    {
        MappedValueContainer = value;
        IsLockable = showAsLockable;
    }

    /// <summary>
    /// Gets whether the value is a numeric type.
    /// </summary>
    public bool IsNumeric => MappedValueContainer is { IsNumeric: true };

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public object Value
    {
        get
        {
            return MappedValueContainer?.Value();
        }

        set
        {
            if (MappedValueContainer == null)
            {
                return;
            }

            // This is a reference comparison on object, so equal boxed values are not treated as
            // the same and still get set.
            if (MappedValueContainer.Value() == value)
            {
                return;
            }

            // The result of SetValue is ignored, and the change notification is raised even when
            // the value was rejected.
            MappedValueContainer.SetValue(value);

            RaisePropertyChanged(() => Value);
        }
    }

    /// <inheritdoc />
    /// <summary>
    /// Used my mods that need to initialize.
    /// </summary>
    public void Created()
    {
        // left empty
    }

    /// <inheritdoc />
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

            // Without a container this returns an empty string.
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
        // left empty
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
