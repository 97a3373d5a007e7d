/*
 * Pairs an assay step name with an aprog name as a value whose equality compares both strings
 * ordinally and case-sensitively; AppData looks it up per cycle to select the injections element
 * and assay step.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.Import.Reader
{
    internal readonly struct CycleKey : IEquatable<CycleKey>
    {
        public string AssayStepName { get; }
        public string AprogName { get; }

        public CycleKey(string assayStepName, string aprogName)
        {
            AssayStepName = assayStepName;
            AprogName = aprogName;
        }

        public bool Equals(CycleKey other)
        {
            return string.Equals(AssayStepName, other.AssayStepName, StringComparison.Ordinal) && string.Equals(AprogName, other.AprogName, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            if (obj is CycleKey key)
            {
                return Equals(key);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Nulls hash as 0, so two default keys are equal and share a hash; string hashes agree
            // with the ordinal equality above.
            return (AssayStepName != null ? AssayStepName.GetHashCode() : 0)*397 ^ (AprogName != null ? AprogName.GetHashCode() : 0);
        }

        public static bool operator ==(CycleKey left, CycleKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CycleKey left, CycleKey right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // The current culture affects only formatting; both names are printed as they are, and
            // nulls print as empty text.
            return string.Format(CultureInfo.CurrentCulture, "AssayStepName={0} AprogName={1}", AssayStepName, AprogName);
        }
    }
}
