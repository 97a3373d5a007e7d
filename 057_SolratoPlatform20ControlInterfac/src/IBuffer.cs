using System;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;

namespace Solrato.Platform20.Control.Interfaces;

/// <summary>
/// The options for buffer selectors
/// </summary>
public enum BufferSelectorOption // values represent actual number of buffers
{
    /// <summary>
    /// Each option value is the number of buffers available, for example Abc = 3. Comparisons or
    /// casts to int depend on that order.
    /// </summary>
    None = 0,
    A = 1,
    Ab = 2,
    Abc = 3,
    Abcd = 4
}

/// <summary>
/// Defines the selected buffer positions
/// </summary>
public enum BufferPosition // values represent buffer positions
{
    /// <summary>
    /// Position values run from 1 to 4 for A to D, and 0 means no buffer is selected.
    /// </summary>
    None = 0,
    A = 1,
    B = 2,
    C = 3,
    D = 4
}

/// <summary>
/// Interface to access the running buffers.
/// </summary>
public interface IBuffer
{
    /// <summary>
    /// Event raised when the buffer changes
    /// </summary>
    event EventHandler<BufferStateChangedEventArgs> BufferStateChanged;

    /// <summary>
    /// Get the selector option
    /// </summary>
    BufferSelectorOption SelectorOption { get; }

    /// <summary>
    /// Get the selected buffer position
    /// </summary>
    BufferPosition Position { get; }

    /// <summary>
    /// Get the name of the running buffer (can be empty)
    /// </summary>
    string RunningBufferName { get; }
}
