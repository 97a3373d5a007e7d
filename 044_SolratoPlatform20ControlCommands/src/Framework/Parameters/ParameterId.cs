/*
 * Names a parameter by an Id text plus three presentation names. Equality, hashing and the
 * conversion to string all use Id alone, so two values with the same Id but different names are
 * interchangeable as dictionary keys.
 */
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public readonly struct ParameterId : IEquatable<ParameterId>
    {
        /// <summary>
        /// Uses id for every name, so ToString repeats the text, e.g. "Dilution (Dilution)".
        /// </summary>
        public ParameterId(string id)
            : this(id, id)
        {
        }

        /// <summary>
        /// DisplayNameWithOutUnit and AlternativeName both take displayName, so any unit in it
        /// stays in all three names.
        /// </summary>
        public ParameterId(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
            DisplayNameWithOutUnit = displayName;
            AlternativeName = displayName;
        }

        /// <summary>
        /// AlternativeName falls back to the unit-free name, not to the display name.
        /// </summary>
        public ParameterId(string id, string displayName, string displayNameWithOutUnit) {
            Id = id;
            DisplayName = displayName;
            DisplayNameWithOutUnit = displayNameWithOutUnit;
            AlternativeName = displayNameWithOutUnit;
        }

        public ParameterId(string id, string displayName, string displayNameWithOutUnit, string alternativeName) {
            Id = id;
            DisplayName = displayName;
            DisplayNameWithOutUnit = displayNameWithOutUnit;
            AlternativeName = alternativeName;
        }

        public string Id { get; }
        public string DisplayName { get; }
        public string DisplayNameWithOutUnit { get; }
        public string AlternativeName { get; }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName + " (" + Id + ")";
        }

        public bool Equals(ParameterId other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            return obj is ParameterId id && Equals(id);
        }

        public static bool operator ==(ParameterId left, ParameterId right) {
            return left.Equals(right); 
        }

        public static bool operator !=(ParameterId left, ParameterId right) {
            return !left.Equals(right);
        }

        /// <summary>
        /// A null string becomes an empty Id, so this conversion never yields a null Id; every name
        /// equals the given text.
        /// </summary>
        public static implicit operator ParameterId(string id)
        {
            return new ParameterId(id ?? "");
        }

        /// <summary>
        /// Yields only Id, so converting to string and back resets all names to the Id text.
        /// </summary>
        public static implicit operator string(ParameterId id)
        {
            return id.Id;
        }
    }
}
