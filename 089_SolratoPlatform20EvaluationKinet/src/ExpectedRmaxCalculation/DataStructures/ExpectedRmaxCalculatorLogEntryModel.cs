/*
 * Immutable pair of an optional string id and a log entry type, with value equality so that
 * entries with the same id and type compare and hash alike. An entry built without an id holds a
 * null Id, and a null Id equals only another null Id.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
    internal readonly struct ExpectedRmaxCalculatorLogEntryModel : IEquatable<ExpectedRmaxCalculatorLogEntryModel>
    {
        public string Id { get; }

        public ExpectedRmaxCalculatorLogEntryType LogEntryType { get; }

        public ExpectedRmaxCalculatorLogEntryModel(string id, ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            Id = id;
            LogEntryType = logEntryType;
        }

        /// <summary>
        /// Leaves Id null, so this entry equals every other id-less entry of the same type.
        /// </summary>
        public ExpectedRmaxCalculatorLogEntryModel(ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            Id = default;
            LogEntryType = logEntryType;
        }

        public bool Equals(ExpectedRmaxCalculatorLogEntryModel other)
        {
            // string.Equals is ordinal and treats two nulls as equal.
            return string.Equals(Id, other.Id) && Equals(LogEntryType, other.LogEntryType);
        }

        public override bool Equals(object obj)
        {
            return obj is ExpectedRmaxCalculatorLogEntryModel other && Equals(other);
        }

        public override int GetHashCode()
        {
            // A null Id contributes 0, so an id-less SampleMolecularWeightMissing entry (implicit
            // value 3) hashes to 0 * 397 ^ 3 = 3, since multiplication binds tighter than XOR.
            return (Id?.GetHashCode() ?? 0) * 397 ^ (int)LogEntryType;
        }

        public static bool operator ==(ExpectedRmaxCalculatorLogEntryModel left, ExpectedRmaxCalculatorLogEntryModel right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ExpectedRmaxCalculatorLogEntryModel left, ExpectedRmaxCalculatorLogEntryModel right)
        {
            return !left.Equals(right);
        }
    }
}
