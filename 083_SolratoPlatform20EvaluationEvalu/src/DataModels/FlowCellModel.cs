namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;
  using System.Globalization;

  /// <summary>
  /// Evaluation data model flow cell with integer type.
  /// for convenience this is an immutable struct and not a class.
  /// This struct supports single flow cells, flow cell N/A and flow cell subtraction.
  /// </summary>
  public readonly struct FlowCellModel : IEquatable<FlowCellModel>, IComparable<FlowCellModel>, IComparable
  {
    /// <summary>Flow cell not applicable.</summary>
    public static FlowCellModel NotApplicable = new FlowCellModel(0, 0);

    /// <summary>
    /// Primary 0 means N/A; secondary 0 means single. Both are never negative.
    /// </summary>
    private readonly short _primaryFlowCell;
    private readonly short _secondaryFlowCell;
    /// <summary>
    /// The high and low values form the sort key. Every single cell has a high value of 0, so all
    /// singles sort before all subtractions. For example 1, 2, then 2-1, 3-1, 3-2.
    /// </summary>
    private readonly short _highValue;
    private readonly short _lowValue;
    /// <summary>
    /// The hash is computed once, because readonly fields cannot change after construction.
    /// </summary>
    private readonly int _hashCode;
    private readonly string _displayName;

    // Three cases are supported so far:
    // 1. Flow cell single (_primaryFlowCell = (1, 2, 3, ...), _secondaryFlowCell = 0)
    // 2. Flow cell N/A (_primaryFlowCell = 0, _secondaryFlowCell = 0)
    // 3. Flow cell n-m subtraction (_primaryFlowCell = n, _secondaryFlowCell = m, where n and m are flow cells)
    public bool IsSingle { get; }

    public bool IsSubtracted { get; }

    public bool IsNotApplicable { get; }

    /// <summary>Creates a flow cell model with single flow cell value.</summary>
    /// <param name="flowCell">Flow cell.</param>
    /// <returns>Flow cell model.</returns>
    public static FlowCellModel CreateSingle(short flowCell)
    {
      // Zero is rejected here because 0 is reserved for N/A.
      if (flowCell < 1)
      {
        throw new ArgumentException("Flow cell must be positive.", nameof(flowCell));
      }

      return new FlowCellModel(flowCell, 0);
    }

    /// <summary>Creates a flow cell model with subtracted flow cell value.</summary>
    /// <param name="active">Active flow cell.</param>
    /// <param name="reference">Reference flow cell.</param>
    /// <returns>Flow cell model.</returns>
    public static FlowCellModel CreateSubtracted(short active, short reference)
    {
      if (active < 1)
      {
        throw new ArgumentException("Active flow cell must be positive.", nameof(active));
      }

      if (reference < 1)
      {
        throw new ArgumentException("Reference flow cell must be positive.", nameof(reference));
      }

      return new FlowCellModel(active, reference);
    }

    /// <summary>
    /// The default(FlowCellModel) has both cells 0, so it equals NotApplicable. Its flags are all
    /// false, though, because the constructor never ran. Its display name is null.
    /// </summary>
    private FlowCellModel(short primaryFlowCell, short secondaryFlowCell)
    {
      // Validate parameters
      if (primaryFlowCell < 0)
      {
        throw new ArgumentException("Primary flow cell must be zero or positive.", nameof(primaryFlowCell));
      }

      if (secondaryFlowCell < 0)
      {
        throw new ArgumentException("Secondary flow cell must be zero or positive.", nameof(secondaryFlowCell));
      }

      // This blocks a cell minus itself, such as 2-2; the zero case is N/A.
      if (primaryFlowCell != 0 && primaryFlowCell == secondaryFlowCell)
      {
        throw new ArgumentException("Secondary flow cell must be different from primary flow cell.", nameof(secondaryFlowCell));
      }

      // A reference without an active cell, such as 0-3, is invalid.
      if (primaryFlowCell == 0 && secondaryFlowCell > 0)
      {
        throw new ArgumentException("Secondary flow cell must be zero when primary flow cell is zero.", nameof(secondaryFlowCell));
      }

      // Set parameters
      _primaryFlowCell = primaryFlowCell;
      _secondaryFlowCell = secondaryFlowCell;

      // Set sortable values.
      if (_secondaryFlowCell > 0)
      {
        _highValue = _primaryFlowCell;
        _lowValue = _secondaryFlowCell;
      }
      else
      {
        _highValue = 0;
        _lowValue = _primaryFlowCell;
      }

      // Create hash code
      _hashCode = (_primaryFlowCell.GetHashCode() * 397) ^ _secondaryFlowCell.GetHashCode();

      // Create display name
      _displayName = CreateDisplayName(primaryFlowCell, secondaryFlowCell);

      // Set properties
      IsSingle = _primaryFlowCell > 0 && _secondaryFlowCell == 0;
      IsSubtracted = _primaryFlowCell > 0 && _secondaryFlowCell > 0;
      IsNotApplicable = _primaryFlowCell == 0 && _secondaryFlowCell == 0;
    }

    public short ToSingle()
    {
      if (!IsSingle)
      {
        throw new InvalidOperationException("Flow cell cannot be converted to a single value.");
      }

      return _primaryFlowCell;
    }

    public (short Active, short Reference) ToSubtracted()
    {
      if (!IsSubtracted)
      {
        throw new InvalidOperationException("Flow cell cannot be converted to active and reference values.");
      }

      return (_primaryFlowCell, _secondaryFlowCell);
    }

    #region Equality and ordering

    public bool Equals(FlowCellModel other)
    {
      return _primaryFlowCell == other._primaryFlowCell && _secondaryFlowCell == other._secondaryFlowCell;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      return obj is FlowCellModel && Equals((FlowCellModel)obj);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      return _hashCode;
    }

    /// <inheritdoc/>
    public int CompareTo(object obj)
    {
      // A non-FlowCellModel argument, including null, compares as equal (0) instead of throwing.
      return !(obj is FlowCellModel other) ? 0 : CompareTo(other);
    }

    public int CompareTo(FlowCellModel other)
    {
      var compareHighValue = _highValue.CompareTo(other._highValue);
      return compareHighValue != 0 ? compareHighValue : _lowValue.CompareTo(other._lowValue);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return _displayName;
    }

    #endregion

    #region Helpers

    public string ToDisplayName()
    {
      return _displayName;
    }

    private static string CreateDisplayName(short primaryFlowCell, short secondaryFlowCell)
    {
      if (primaryFlowCell > 0 && secondaryFlowCell == 0)
      {
        // Current culture is used, so the display name follows the UI culture.
        return primaryFlowCell.ToString(CultureInfo.CurrentCulture);
      }

      if (primaryFlowCell > 0 && secondaryFlowCell > 0)
      {
        return string.Format(CultureInfo.CurrentCulture, "{0}-{1}", primaryFlowCell, secondaryFlowCell);
      }

      return "N/A";
    }

    #endregion

    #region Operators

    public static bool operator ==(FlowCellModel left, FlowCellModel right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(FlowCellModel left, FlowCellModel right)
    {
      return !left.Equals(right);
    }

    public static bool operator <(FlowCellModel left, FlowCellModel right)
    {
      return left.CompareTo(right) < 0;
    }

    public static bool operator >(FlowCellModel left, FlowCellModel right)
    {
      return left.CompareTo(right) > 0;
    }

    public static bool operator <=(FlowCellModel left, FlowCellModel right)
    {
      return left.CompareTo(right) <= 0;
    }

    public static bool operator >=(FlowCellModel left, FlowCellModel right)
    {
      return left.CompareTo(right) >= 0;
    }

    #endregion
  }
}
