/*
 * Identifies one parameter value by assay step, command, cycle, inject row, channel and
 * ParameterId, and records the value's Type. ParameterKey<TType> wraps the same key with the type
 * fixed to TType. Equality and the cached hash use every part except the Type, so keys that differ
 * only in type are equal. Conversions narrow a key to a ParameterDataKey of command, inject row
 * and channel, and IgnoreIdentifierComparer groups keys that differ only by identifier or type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Fully qualifies the identity of a parameter.
    /// </summary>
    /// <remarks>
    /// Compare <see cref="ParameterDataKey"/> which defines a "parameter box".
    /// </remarks>
    public readonly struct ParameterKey : IEquatable<ParameterKey>
    {
        /// <summary>
        /// Sentinel -1; NoChannel has the same value, which lets GetOrDefault test both cycle and
        /// channel against NoCycle.
        /// </summary>
        public const int NoCycle = -1;

        public const int NoChannel = -1;

        /// <summary>
        /// Marks the cycle as Fake. This is not for normal use.
        /// </summary>
        public const int FakeCycle = int.MinValue;

        public static Guid NoAssayStep => Guid.Empty;

        public static Guid NoCommand => Guid.Empty;

        public ParameterKey(Guid assayStep, Guid command, int cycle, InjectRowIdentifier inject, int channel, ParameterId identifier, Type type)
        {
            AssayStep = assayStep;
            Command = command;
            Cycle = cycle;
            Inject = inject;
            Channel = channel;
            Identifier = identifier;
            // A null type throws ArgumentNullException.
            ParameterType = type ?? throw new ArgumentNullException(nameof(type));

            // A struct constructor must assign every auto-property before calling an instance
            // method, so HashCode gets a placeholder 0 first. The real hash is then computed once
            // and cached, which the readonly struct keeps valid.
            HashCode = 0;
            HashCode = ComputeHashCode();
        }

        public Guid AssayStep { get; }
        
        public Guid Command { get; }
        
        public int Cycle { get; }
        
        public InjectRowIdentifier Inject { get; }
        
        public int Channel { get; }
        
        public ParameterId Identifier { get; }
        
        public Type ParameterType { get; }

        private int HashCode { get; }

        public static ParameterKey Empty { get; } = new ParameterKey(NoAssayStep, NoCommand, NoCycle, InjectRowIdentifier.NoInjectRow, NoChannel, "", typeof(void));
        
        public static IEqualityComparer<ParameterKey> IgnoreIdentifierComparer { get; } = new IgnoreIdentifierEqualityComparer();

        public override bool Equals(object obj)
        {
            return obj is ParameterKey && Equals((ParameterKey)obj);
        }

        public bool Equals(ParameterKey other)
        {
            // ParameterType is not compared, so keys for the same slot with different types are
            // equal. Identifier compares by Id only.
            return AssayStep.Equals(other.AssayStep)
                && Command.Equals(other.Command)
                && Cycle == other.Cycle
                && Inject.Equals(other.Inject)
                && Channel == other.Channel
                && Identifier == other.Identifier;
        }

        public override int GetHashCode()
        {
            return HashCode;
        }

        private int ComputeHashCode()
        {
            unchecked
            {
                // Multiply-and-add in unchecked arithmetic, so overflow wraps. It covers exactly
                // the fields Equals compares, so equal keys hash alike; Identifier is hashed
                // through its Id string.
                var hashCode = 2054941189;
                hashCode = (hashCode * -1521134295) + AssayStep.GetHashCode();
                hashCode = (hashCode * -1521134295) + Command.GetHashCode();
                hashCode = (hashCode * -1521134295) + Cycle.GetHashCode();
                hashCode = (hashCode * -1521134295) + Inject.GetHashCode();
                hashCode = (hashCode * -1521134295) + Channel.GetHashCode();
                hashCode = (hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Identifier);
                return hashCode;
            }
        }

        /// <summary>
        /// The result equals this key, since type takes no part in equality.
        /// </summary>
        public ParameterKey WithDifferentType(Type type)
        {
            return new ParameterKey(AssayStep, Command, Cycle, Inject, Channel, Identifier, type);
        }

        /// <summary>
        /// Requires an exact type match, so a base or interface type throws. Identifier passes
        /// through its string form, so the typed key keeps only the Id and its names reset to it.
        /// </summary>
        public ParameterKey<TType> AsTypedKey<TType>()
        {
            if (typeof(TType) != ParameterType)
            {
                throw new InvalidOperationException("Types does not match");
            }
            return new ParameterKey<TType>(AssayStep, Command, Cycle, Inject, Channel, Identifier);
        }

        /// <summary>
        /// Compares and hashes step, command, cycle, inject row and channel only, so keys for
        /// different parameters at the same place fall together.
        /// </summary>
        private sealed class IgnoreIdentifierEqualityComparer : IEqualityComparer<ParameterKey>
        {
            public bool Equals(ParameterKey x, ParameterKey y) {
                return x.AssayStep.Equals(y.AssayStep)
                    && x.Command.Equals(y.Command)
                    && x.Cycle == y.Cycle
                    && x.Inject.Equals(y.Inject)
                    && x.Channel == y.Channel;
            }

            public int GetHashCode(ParameterKey obj) {
                unchecked
                {
                    var hashCode = 2054941189;
                    hashCode = (hashCode * -1521134295) + obj.AssayStep.GetHashCode();
                    hashCode = (hashCode * -1521134295) + obj.Command.GetHashCode();
                    hashCode = (hashCode * -1521134295) + obj.Cycle.GetHashCode();
                    hashCode = (hashCode * -1521134295) + obj.Inject.GetHashCode();
                    hashCode = (hashCode * -1521134295) + obj.Channel.GetHashCode();
                    return hashCode;
                }
            }
        }

        public static bool operator ==(ParameterKey left, ParameterKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ParameterKey left, ParameterKey right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Drops AssayStep, Cycle, Identifier and type, so many keys map to one ParameterDataKey.
        /// </summary>
        public static implicit operator ParameterDataKey(ParameterKey key)
        {
            return new ParameterDataKey(key.Command, key.Inject, key.Channel);
        }

        public override string ToString() {
            // Keeps only the text after the last '-' of the Guid's default format, i.e. its final
            // 12 hex digits.
            var step = AssayStep.ToString();
            step = step.Substring(step.LastIndexOf('-') + 1);
            var command = Command.ToString();
            command = command.Substring(command.LastIndexOf('-') + 1);
            return FormattableString.Invariant(
                $"'{Identifier}' <{ParameterType.Name}> ## Assay Step {step} ## Command {command} ## {Inject} {GetOrDefault("Cycle", Cycle, "<No Cycle>")} {GetOrDefault("Channel", Channel, "<No Channel>")}");
        }

        /// <summary>
        /// Both cycle and channel are tested against NoCycle; FakeCycle prints as its number.
        /// </summary>
        private static string GetOrDefault(string moniker, int value, string def) {
            return value != NoCycle ? moniker + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture) : def;
        }
    }

    public readonly struct ParameterKey<TType> : IEquatable<ParameterKey<TType>>
    {
        /// <summary>
        /// The string identifier becomes a ParameterId whose names all equal it, and null becomes
        /// an empty Id.
        /// </summary>
        public ParameterKey(Guid assayStep, Guid command, int cycle, InjectRowIdentifier inject, int channel, string identifier)
        {
            Key = new ParameterKey(assayStep, command, cycle, inject, channel, identifier, typeof(TType));
        }

        private ParameterKey Key { get; }

        public override bool Equals(object obj)
        {
            return obj is ParameterKey<TType> && Equals((ParameterKey<TType>)obj);
        }

        public bool Equals(ParameterKey<TType> other)
        {
            return Key.Equals(other.Key);
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return Key.ToString();
        }

        /// <summary>
        /// Unlike AsTypedKey there is no type check; the key is rebuilt with T as its type.
        /// </summary>
        public ParameterKey<T> AsType<T>()
        {
            return new ParameterKey<T>(Key.AssayStep, Key.Command, Key.Cycle, Key.Inject, Key.Channel, Key.Identifier);
        }

        public static bool operator ==(ParameterKey<TType> left, ParameterKey<TType> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ParameterKey<TType> left, ParameterKey<TType> right)
        {
            return !(left == right);
        }

        public static implicit operator ParameterKey(ParameterKey<TType> key)
        {
            return key.Key;
        }

        /// <summary>
        /// Passes through the wrapped key's own conversion, so the same fields are dropped.
        /// </summary>
        public static implicit operator ParameterDataKey(ParameterKey<TType> key)
        {
            return key.Key;
        }
    }
}
