using System;

namespace Solrato.Automation.Api
{
    /// <summary>
    /// Names a function or a value stream. Identifiers with the same name are equal, so they can
    /// key a registry.
    /// </summary>
    public readonly struct Identifier : IEquatable<Identifier>
    {
        public Identifier(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static implicit operator Identifier(string name) => new Identifier(name);

        public bool Equals(Identifier other) => Name == other.Name;

        public override bool Equals(object obj) => obj is Identifier other && Equals(other);

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }

    /// <summary>
    /// An identifier typed with the parameter and result of the function it names.
    /// </summary>
    public readonly struct FunctionIdentifier<TParameter, TResult>
    {
        public FunctionIdentifier(Identifier identifier)
        {
            Identifier = identifier;
        }

        public Identifier Identifier { get; }

        public static explicit operator FunctionIdentifier<TParameter, TResult>(Identifier identifier) => new FunctionIdentifier<TParameter, TResult>(identifier);

        public static explicit operator FunctionIdentifier<TParameter, TResult>(string name) => new FunctionIdentifier<TParameter, TResult>(new Identifier(name));
    }

    /// <summary>
    /// An identifier typed with the value type of the stream it names.
    /// </summary>
    public readonly struct ValueStreamIdentitfier<TValue>
    {
        public ValueStreamIdentitfier(Identifier identifier)
        {
            Identifier = identifier;
        }

        public Identifier Identifier { get; }

        public static explicit operator ValueStreamIdentitfier<TValue>(Identifier identifier) => new ValueStreamIdentitfier<TValue>(identifier);
    }
}
