/*
 * Immutable value key that names a command and a child command within an assay step, using three
 * Guids. Two identifiers are equal only when all three Guids match. The hash mixes the Guids in
 * field order, so swapped values generally hash differently. ToString uses the invariant culture,
 * so its text does not change with the current culture.
 */
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public readonly struct CommandIdentifier : IEquatable<CommandIdentifier>
    {
        public CommandIdentifier(Guid assayStep, Guid command, Guid childCommand)
        {
            AssayStep = assayStep;
            Command = command;
            ChildCommand = childCommand;
        }

        public Guid AssayStep { get; }

        public Guid Command { get; }

        public Guid ChildCommand { get; }

        public override bool Equals(object obj)
        {
            return obj is CommandIdentifier && Equals((CommandIdentifier)obj);
        }

        public bool Equals(CommandIdentifier other)
        {
            return AssayStep.Equals(other.AssayStep) && Command.Equals(other.Command) && ChildCommand.Equals(other.ChildCommand);
        }

        /// <summary>
        /// Multiply-and-add combination in field order, consistent with Equals; the arithmetic
        /// wraps on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1024291660;
            hashCode = hashCode * -1521134295 + AssayStep.GetHashCode();
            hashCode = hashCode * -1521134295 + Command.GetHashCode();
            hashCode = hashCode * -1521134295 + ChildCommand.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(CommandIdentifier left, CommandIdentifier right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CommandIdentifier left, CommandIdentifier right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"Step: {AssayStep} | Command: {Command} | ChildCommand: {ChildCommand}");
        }
    }
}
