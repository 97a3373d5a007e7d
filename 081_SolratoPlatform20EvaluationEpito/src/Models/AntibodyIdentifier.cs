/*
 * Value-type key for an antibody, compared by its name string, with the name's hash computed once
 * in the constructor and reused by equality and hashing.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public struct AntibodyIdentifier : IEquatable<AntibodyIdentifier>
    {
        public AntibodyIdentifier(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));

            // Cached so hashing and every equality check reuse it instead of rehashing the name.
            HashCode = name.GetHashCode();
        }


        public string Name { get; }

        private int HashCode { get; }


        public override bool Equals(object obj)
        {
            return obj is AntibodyIdentifier && Equals((AntibodyIdentifier)obj);
        }

        public bool Equals(AntibodyIdentifier other)
        {
            // Differing cached hashes reject quickly; equal hashes still need the ordinal string
            // comparison, since distinct names can collide.
            return HashCode == other.HashCode
                && Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return HashCode;
        }

        public override string ToString()
        {
            return Name;
        }


        public static bool operator ==(AntibodyIdentifier a, AntibodyIdentifier b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(AntibodyIdentifier a, AntibodyIdentifier b)
        {
            return !a.Equals(b);
        }
    }
}
