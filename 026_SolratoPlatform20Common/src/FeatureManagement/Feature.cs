/*
 * Abstract feature holding an enum value. IsEqualValue uses Enum.Equals, so the enum type and the
 * value must both match.
 */
using System;

namespace Solrato.Platform20.Common.FeatureManagement
{
    public abstract class Feature
    {
        protected Feature(Enum featureValue)
        {
            FeatureValue = featureValue;
        }

        public Enum FeatureValue { get; }

        public bool IsEqualValue(Enum value)
        {
            return FeatureValue.Equals(value);
        }

        public abstract string ToDisplayString();
    }
}
