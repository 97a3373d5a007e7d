namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

/// <inheritdoc />
/// <summary>
/// Represents a text box cell for displaying and editing numerical values.
/// </summary>
public class DefaultDataGridCellNumericalEditViewModel : DefaultDataGridCellEditViewModel
{
    /// <inheritdoc />
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultDataGridCellNumericalEditViewModel"/> class.
    /// </summary>
    /// <param name="value">
    /// Value to bind the cell to.
    /// </param>
    public DefaultDataGridCellNumericalEditViewModel(IMappedValueContainer value)
        : base(value)
    {
    }

    /// <summary>
    /// Gets a value indicating whether negative number are allowed in the cell.
    /// </summary>
    public virtual bool IsNegativeNumbersAllowed
    {
        get { return false; }
    }
}
