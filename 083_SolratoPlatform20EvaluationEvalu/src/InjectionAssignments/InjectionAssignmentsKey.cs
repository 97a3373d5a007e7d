/*
 * Value key made of two flags; equality, hashing and operators all compare both flags, so the key
 * can be used in dictionaries and sets.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    /// <summary>
    /// <see cref="IsPolyInjectionSupported"/> and <see cref="IsInjectAndEluteInjectionSupported"/> defines
    /// what <see cref="InjectionAssignments"/> are expected.
    /// </summary>
    public readonly struct InjectionAssignmentsKey : IEquatable<InjectionAssignmentsKey>
    {
        public bool IsPolyInjectionSupported { get; }
        public bool IsInjectAndEluteInjectionSupported { get; }

        public InjectionAssignmentsKey(bool isPolyInjectionSupported, bool isInjectAndEluteInjectionSupported)
        {
            IsPolyInjectionSupported = isPolyInjectionSupported;
            IsInjectAndEluteInjectionSupported = isInjectAndEluteInjectionSupported;
        }

        /// <summary>
        /// Two keys are equal only when both flags match, which gives exactly four distinct keys.
        /// </summary>
        public bool Equals(InjectionAssignmentsKey other)
        {
            return IsPolyInjectionSupported == other.IsPolyInjectionSupported &&
                   IsInjectAndEluteInjectionSupported == other.IsInjectAndEluteInjectionSupported;
        }

        /// <summary>
        /// A boxed key of the same type compares by value. Null or any other type returns false.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is InjectionAssignmentsKey other && Equals(other);
        }

        /// <summary>
        /// `bool.GetHashCode` gives 1 for true and 0 for false. Example: (true, false) gives 397 ^
        /// 0 = 397, and (false, true) gives 0 ^ 1 = 1. The four keys therefore hash to 0, 1, 397
        /// and 396.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (IsPolyInjectionSupported.GetHashCode() * 397) ^ IsInjectAndEluteInjectionSupported.GetHashCode();
            }
        }

        public static bool operator ==(InjectionAssignmentsKey left, InjectionAssignmentsKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(InjectionAssignmentsKey left, InjectionAssignmentsKey right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Bool values format as True or False whatever the culture, so the text is stable across
        /// cultures.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "IsPolyInjectionSupported={0} IsInjectAndEluteInjectionSupported={1}",
                IsPolyInjectionSupported, IsInjectAndEluteInjectionSupported);
        }
    }
}
