/*
 * Value-type key for one cycle: the assay step's Guid together with the cycle's instance id.
 * Equality, the == and != operators and the hash all use both fields, so two identifiers match
 * only when step and cycle both agree.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Uniquely identifies a cycle in the context of a method, with disregard to commands.  Immutable.
    /// </summary>
    public readonly struct CycleIdentifier: IEquatable<CycleIdentifier>
    {
        public CycleIdentifier(Guid assayStepId, int cycleId)
        {
            AssayStepId = assayStepId;
            CycleId = cycleId;
        }

        public Guid AssayStepId { get; }
        public int CycleId { get; }

        public override bool Equals(object? obj)
        {
            if (obj is CycleIdentifier other)
            {
                return Equals(other);
            }

            return false;
        }

        public bool Equals(CycleIdentifier other)
        {
            return this.AssayStepId.Equals(other.AssayStepId) &&
                this.CycleId == other.CycleId;
        }

        public override int GetHashCode()
        {
            // Seed-and-multiply combination: the step's hash is folded in first and the cycle id
            // second, so both fields and their order affect the result.
            int hashCode = -93691933;
            hashCode = hashCode * -1521134295 + AssayStepId.GetHashCode();
            hashCode = hashCode * -1521134295 + CycleId.GetHashCode();

            return hashCode;
        }

        public static bool operator ==(CycleIdentifier left, CycleIdentifier right) => left.Equals(right);
        public static bool operator !=(CycleIdentifier left, CycleIdentifier right) => !(left == right);

        /// <summary>
        /// Formats as the step Guid, a spaced colon and the cycle id, using invariant culture.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"{AssayStepId} : {CycleId}");
    }
}
