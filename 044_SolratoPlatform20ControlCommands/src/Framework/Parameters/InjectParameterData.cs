using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Contains the contextual data that is needed to retrieve and store inject parameter values.
    /// </summary>
    public sealed class InjectParameterData : IEquatable<InjectParameterData>
    {
        /// <summary>
        /// The empty instance.
        /// </summary>
        public static InjectParameterData Empty { get; } =
            new(ParameterKey.Empty, default, null!, null!, null!, null!, null!);

        /// <summary>
        /// Constructs a new instance of the <see cref="InjectParameterData"/> class.
        /// </summary>
        public InjectParameterData(
            ParameterKey key,
            MethodWideData method,
            BaseCommand parentCommand,
            BaseCommand fullCommand,
            CycleDataRow cycle,
            CommandCycleData command,
            ICommandPositionRow inject)
        {
            // When a CommandCycleData is given, its Command must be the very same FullCommand
            // instance; a null command skips the check.
            if (command != null && !ReferenceEquals(fullCommand, command.Command))
            {
                throw new ArgumentException(
                    $"Full command must match the given {nameof(CommandCycleData)} (If given)");
            }

            // Key, ParentCommand and FullCommand take no part in equality or hashing below.
            Key = key;
            Method = method;
            ParentCommand = parentCommand;
            FullCommand = fullCommand;
            Cycle = cycle;
            Command = command;
            Inject = inject;
        }

        /// <summary>
        /// The key of the parameter.
        /// </summary>
        public ParameterKey Key { get; }

        /// <summary>
        /// The method in which the command is located.
        /// </summary>
        public MethodWideData Method { get; }

        /// <summary>
        /// The parent command of the current command that is located inside the method.
        /// </summary>
        public BaseCommand ParentCommand { get; }

        /// <summary>
        /// The command cycle in which the parameter is located.
        /// </summary>
        public CycleDataRow Cycle { get; }

        /// <summary>
        /// The command that is currently viewed.
        /// </summary>
        public CommandCycleData Command { get; }

        /// <summary>
        /// The full command, that contains the <see cref="Command"/>.
        /// </summary>
        public BaseCommand FullCommand { get; }

        /// <summary>
        /// The row that contains the inject position.
        /// </summary>
        public ICommandPositionRow Inject { get; }

        /// <summary>
        /// Returns the command as the given type.
        /// </summary>
        public TType CommandAs<TType>() where TType : BaseCommand => (TType)FullCommand;

        /// <summary>
        /// Returns the parent of the command as the given type.
        /// </summary>
        public TType ParentCommandAs<TType>() where TType : BaseCommand => (TType)ParentCommand;

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is InjectParameterData other && Equals(other);

        /// <inheritdoc/>
        public bool Equals(InjectParameterData? other) =>
            other is not null
            && EqualityComparer<CycleDataRow>.Default.Equals(Cycle, other.Cycle)
            && EqualityComparer<CommandCycleData>.Default.Equals(Command, other.Command)
            && EqualityComparer<MethodWideData>.Default.Equals(Method, other.Method)
            && EqualityComparer<ICommandPositionRow>.Default.Equals(Inject, other.Inject);

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                // Fields are combined in a different order than Equals checks them; that is fine
                // as long as the same fields are used by both.
                var hashCode = 1792268119;
                hashCode = (hashCode * -1521134295) + EqualityComparer<CycleDataRow>.Default.GetHashCode(Cycle);
                hashCode = (hashCode * -1521134295) + EqualityComparer<CommandCycleData>.Default.GetHashCode(Command);
                hashCode = (hashCode * -1521134295) + EqualityComparer<ICommandPositionRow>.Default.GetHashCode(Inject);
                hashCode = (hashCode * -1521134295) + EqualityComparer<MethodWideData>.Default.GetHashCode(Method);
                return hashCode;
            }
        }

        /// <inheritdoc/>
        public static bool operator ==(InjectParameterData left, InjectParameterData right) =>
            left is null ? right is null : left.Equals(right);

        /// <inheritdoc/>
        public static bool operator !=(InjectParameterData left, InjectParameterData right) => !(left == right);
    }
}
