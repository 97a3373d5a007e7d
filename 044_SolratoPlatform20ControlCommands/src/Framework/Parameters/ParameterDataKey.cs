using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A key that can be used to identify a unique command parameter.
    /// This includes the command, inject and channel the paremeter is located in.
    /// </summary>
    public readonly struct ParameterDataKey : IEquatable<ParameterDataKey>
    {
        /// <summary>
        /// The command id.
        /// </summary>
        public Guid Command { get; }

        /// <summary>
        /// The command inject.
        /// </summary>
        public InjectRowIdentifier Inject { get; }

        /// <summary>
        /// The command channel.
        /// </summary>
        public int Channel { get; }

        /// <summary>
        /// Cached at construction; fields are immutable so it stays consistent with Equals.
        /// </summary>
        int HashCode { get; }

        /// <summary>
        /// Constructs a new data key.
        /// </summary>
        /// <param name="command">The command id.</param>
        /// <param name="inject">The command inject.</param>
        /// <param name="channel">The command channel.</param>
        public ParameterDataKey(Guid command, InjectRowIdentifier inject, int channel)
        {
            Command = command;
            Inject = inject;
            Channel = channel;
            // The inject's own cached hash feeds in, so equal injects always contribute the same
            // value.
            HashCode = CreateHashCode(command, inject, channel);
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is ParameterDataKey other && Equals(other);

        /// <inheritdoc/>
        public bool Equals(ParameterDataKey other) =>
            Command.Equals(other.Command)
            && Inject.Equals(other.Inject)
            && Channel == other.Channel;

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode;

        static int CreateHashCode(Guid command, InjectRowIdentifier inject, int channel)
        {
            unchecked
            {
                var hashCode = -251494166;
                hashCode = (hashCode * -1521134295) + command.GetHashCode();
                hashCode = (hashCode * -1521134295) + inject.GetHashCode();
                hashCode = (hashCode * -1521134295) + channel.GetHashCode();
                return hashCode;
            }
        }

        /// <inheritdoc/>
        public static bool operator ==(ParameterDataKey left, ParameterDataKey right) => left.Equals(right);

        /// <inheritdoc/>
        public static bool operator !=(ParameterDataKey left, ParameterDataKey right) => !(left == right);
    }
}
