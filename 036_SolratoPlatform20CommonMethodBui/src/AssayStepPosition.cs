using System;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.MethodBuilderModel;

/// <summary>
/// A position object used with where we need to track step and a second index value that might be for a child of another step
/// </summary>
public readonly struct AssayStepPosition : IEquatable<AssayStepPosition>
{
    /// <summary>
    /// Sentinel meaning "no child"; every child index below zero is clamped to this value.
    /// </summary>
    public const int NullIndex = -1;
    
    public AssayStepPosition(int step)
        : this(step, NullIndex)
    {
    }

    /// <summary>
    /// A negative step throws, but any negative child collapses to NullIndex, so -5 and -1 give
    /// equal positions.
    /// </summary>
    public AssayStepPosition(int step, int child)
    {
        if (step < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(step), "Must be non-negative.");
        }

        Step = step;
        Child = Math.Max(NullIndex, child);
    }

    /// <summary>
    /// Gets the step
    /// </summary>
    public int Step { get; }

    /// <summary>
    /// Gets the index into the method parameters for the step, or NullIndex if position is not a
    /// valid child
    /// </summary>
    public int Child { get; }

    /// <summary>
    /// Returns a flag indicating whether the position is a child of an assay step, i.e.,
    /// whether the position should be interpreted as a parent-position/child-offset
    /// </summary>
    public bool IsChildPosition => this.Child >= 0;

    /// <summary>
    /// Returns a new position that represents the parent step of this position [if any]
    /// </summary>
    public AssayStepPosition ParentPosition => WithChildIndex(NullIndex);

    /// <summary>
    /// Gets a position whose step is this position's child index and whose child index is null
    /// </summary>
    public AssayStepPosition RecursiveChildPosition => new(Child, NullIndex);

    /// <summary>
    /// Returns a position mapped to the same step but with a new child index.
    /// </summary>
    public AssayStepPosition WithChildIndex(int child) => new(Step, child);


    public override bool Equals(object obj) => obj is AssayStepPosition other && Equals(other);

    public bool Equals(AssayStepPosition other) => Step == other.Step && Child == other.Child;

    /// <summary>
    /// Combines Step and Child so positions that compare equal always hash equal.
    /// </summary>
    public override int GetHashCode() =>
        unchecked((1319306496 * -1521134295 + Step.GetHashCode()) * -1521134295 + Child.GetHashCode());

    public static bool operator ==(AssayStepPosition left, AssayStepPosition right) => left.Equals(right);

    public static bool operator !=(AssayStepPosition left, AssayStepPosition right) => !(left == right);

    /// <summary>
    /// Lets a bare step number be used where a position is expected; a negative number throws.
    /// </summary>
    public static implicit operator AssayStepPosition(int step) => new(step, NullIndex);

    public override string ToString() => IsChildPosition
        ? FormattableString.Invariant($"Step {Step} -> Child {Child}") :
        FormattableString.Invariant($"Step {Step}");
}
