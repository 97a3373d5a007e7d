using System;

namespace Solrato.Platform20.Control.Interfaces.CycleSelector;

/// <summary>
/// Keeps the selected cycle and notifies about cycle changes
/// </summary>
public class CycleSelector : ICycleSelector
{
    /// <summary>
    /// The value passed to SelectCycle is stored without a range check; it is 0 until a cycle is
    /// selected.
    /// </summary>
    private int _selectedCycleIndex;

    /// <summary>
    /// Raised when a cycle has been selected
    /// </summary>
    public event EventHandler<CycleChangedEventArgs> CycleChanged;

    /// <summary>
    /// Selects a cycle
    /// </summary>
    /// <param name="cycleId">Cycle to select</param>
    public void SelectCycle(int cycleId)
    {
        // The value is stored first so that handlers calling GetSelectedCycle see the new cycle.
        _selectedCycleIndex = cycleId;
        // The event argument is always null here, so handlers must not read CycleChangedType from
        // it.
        CycleChanged?.Invoke(this, null);
    }

    /// <summary>
    /// Gets the selected cycle
    /// </summary>
    /// <returns>The selected cycle</returns>
    public int GetSelectedCycle()
    {
        return _selectedCycleIndex;
    }
}

/// <summary>
/// Event argument for cycle changed event
/// </summary>
/// <remarks>
/// Initializes a new info about the cycle change
/// </remarks>
/// <param name="cycleChangedType"></param>
public class CycleChangedEventArgs(CycleChangedType cycleChangedType) : EventArgs
{
    /// <summary>
    /// Cycle change reason
    /// </summary>
    public CycleChangedType CycleChangedType { get; } = cycleChangedType;
}
