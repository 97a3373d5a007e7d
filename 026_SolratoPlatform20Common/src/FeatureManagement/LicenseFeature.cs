/*
 * Feature that wraps any enum value. It has no display text, and ToDisplayString throws
 * NotSupportedException.
 */
using System;

namespace Solrato.Platform20.Common.FeatureManagement
{
    public class LicenseFeature : Feature
    {
        public LicenseFeature(Enum featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            throw new NotSupportedException();
        }
    }
}
