/*
 * Identifies a column of a variable table by assay step, grouping command, command, inject row,
 * parameter id and column type, and builds parameter keys from those parts. Equality and hashing
 * leave out GroupingCommand, so keys that differ only there compare equal.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using System.Collections.Generic;

    public readonly struct VariableTableColumnKey : IEquatable<VariableTableColumnKey>
    {
        public VariableTableColumnKey(
            Guid assayStep,
            Guid groupingCommand,
            Guid command,
            InjectRowIdentifier inject,
            ParameterId parameterId,
            Type type)
        {
            this.AssayStep = assayStep;
            this.GroupingCommand = groupingCommand;
            this.Command = command;
            this.Inject = inject;
            this.ParameterId = parameterId;
            this.ColumnType = type;
        }

        public Guid AssayStep { get; }

        public Guid GroupingCommand { get; }

        public Guid Command { get; }

        public InjectRowIdentifier Inject { get; }

        public ParameterId ParameterId { get; }

        public Type ColumnType { get; }

        #region Obvious

        public override bool Equals(object obj)
        {
            if (obj is VariableTableColumnKey columnKey)
                return Equals(columnKey);

            return false;
        }

        public bool Equals(VariableTableColumnKey other)
        {
            // GroupingCommand is not compared here, matching the hash below, so equal keys still
            // get equal hashes.
            return this.AssayStep.Equals(other.AssayStep) && this.Command.Equals(other.Command) && this.Inject.Equals(other.Inject) && this.ColumnType == other.ColumnType && this.ParameterId == other.ParameterId;
        }

        public override int GetHashCode()
        {
            var hashCode = 1373595550;
            hashCode = (hashCode * -1521134295) + this.AssayStep.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.Command.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.Inject.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.ColumnType.GetHashCode();
            // ParameterId is passed to the string comparer, which requires ParameterId to convert
            // to string.
            hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(this.ParameterId);
            return hashCode;
        }

        public static bool operator ==(VariableTableColumnKey left, VariableTableColumnKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(VariableTableColumnKey left, VariableTableColumnKey right)
        {
            return !(left == right);
        }

        #endregion

        /// <summary>
        /// Cycle and channel are both set to -1 here, while CreateFullParameterKey takes them as
        /// arguments instead; GroupingCommand goes into neither key.
        /// </summary>
        public ParameterKey IncompleteParameterKey => new (this.AssayStep, this.Command, -1, this.Inject, -1, this.ParameterId, this.ColumnType);

        public ParameterKey<TType> CreateFullParameterKey<TType>(int cycleId, int channel)
        {
            // The requested type must match the column type exactly, so a base or derived type
            // throws; for example, asking for object on an int column fails.
            if (this.ColumnType != typeof(TType))
                throw new ArgumentException("Type mismatch");

            return new ParameterKey<TType>(this.AssayStep, this.Command, cycleId, this.Inject, channel, this.ParameterId);
        }
    }
}
