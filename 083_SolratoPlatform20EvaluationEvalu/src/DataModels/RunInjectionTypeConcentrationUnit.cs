/*
 * Immutable value key combining run, run number, injection type and concentration unit. Equality
 * and hashing use all four fields, so it works as a dictionary or set key.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public readonly struct RunInjectionTypeConcentrationUnit : IEquatable<RunInjectionTypeConcentrationUnit>
    {
        public Guid RunId { get; }

        public int RunNumber { get; }

        public InjectionDataModelType InjectionType { get; }

        public ConcentrationUnitDataModelType ConcentrationUnit { get; }

        public RunInjectionTypeConcentrationUnit(Guid runId, int runNumber, InjectionDataModelType injectionType, ConcentrationUnitDataModelType concentrationUnit)
        {
            RunId = runId;
            RunNumber = runNumber;
            InjectionType = injectionType;
            ConcentrationUnit = concentrationUnit;
        }

        /// <summary>
        /// Returns a copy that differs only in its unit, because the struct cannot be changed in
        /// place.
        /// </summary>
        internal RunInjectionTypeConcentrationUnit WithConcentrationUnit(ConcentrationUnitDataModelType concentrationUnit)
        {
            return new RunInjectionTypeConcentrationUnit(RunId, RunNumber, InjectionType, concentrationUnit);
        }

        /// <summary>
        /// All four fields must match. Two keys differing only in unit are different keys.
        /// </summary>
        public bool Equals(RunInjectionTypeConcentrationUnit other)
        {
            return RunId.Equals(other.RunId) && RunNumber == other.RunNumber && InjectionType == other.InjectionType && ConcentrationUnit == other.ConcentrationUnit;
        }

        public override bool Equals(object obj)
        {
            return obj is RunInjectionTypeConcentrationUnit other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Unchecked makes the multiply-and-xor steps wrap on overflow instead of throwing.
            unchecked
            {
                // Multiplication binds tighter than xor, so this computes (RunId hash * 397) ^
                // RunNumber.
                var hashCode = RunId.GetHashCode() * 397 ^ RunNumber;
                hashCode = hashCode * 397 ^ (int)InjectionType;
                hashCode = hashCode * 397 ^ (int)ConcentrationUnit;
                return hashCode;
            }
        }

        /// <summary>
        /// Uses the same rule as Equals, so == and dictionary lookups agree.
        /// </summary>
        public static bool operator ==(RunInjectionTypeConcentrationUnit left, RunInjectionTypeConcentrationUnit right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RunInjectionTypeConcentrationUnit left, RunInjectionTypeConcentrationUnit right)
        {
            return !(left == right);
        }
  }
}
