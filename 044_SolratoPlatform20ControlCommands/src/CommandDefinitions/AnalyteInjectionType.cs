/*
 * Immutable value that pairs an injection type with a data collection rate and compares by value.
 * Two instances are equal only when both fields match, and the hash code and the == and !=
 * operators use the same two fields, so equal values behave the same as dictionary keys or set
 * members.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public readonly struct AnalyteInjectionType : IEquatable<AnalyteInjectionType>
    {
        public AnalyteInjectionType(InjectionType injectionType, int dataCollectionRate)
        {
            DataCollectionRate = dataCollectionRate;
            InjectionType = injectionType;
        }

        public int DataCollectionRate { get; }

        public InjectionType InjectionType { get; }

        public override bool Equals(object obj)
        {
            return obj is AnalyteInjectionType other && Equals(other);
        }

        public bool Equals(AnalyteInjectionType other)
        {
            return DataCollectionRate == other.DataCollectionRate && InjectionType == other.InjectionType;
        }

        public override int GetHashCode()
        {
            // The unchecked block lets the multiply-and-add steps wrap on overflow instead of
            // throwing, so large hash values never raise an exception.
            unchecked
            {
                int hashCode = -1209638163;
                hashCode = hashCode * -1521134295 + DataCollectionRate.GetHashCode();
                hashCode = hashCode * -1521134295 + InjectionType.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(AnalyteInjectionType left, AnalyteInjectionType right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(AnalyteInjectionType left, AnalyteInjectionType right)
        {
            return !left.Equals(right);
        }
    }
}
