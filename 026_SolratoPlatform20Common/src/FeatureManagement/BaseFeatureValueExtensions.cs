/*
 * Maps BaseFeatureValue to display text. Base gives its package label, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Solrato.Platform20.Common.FeatureManagement
{
    public static class BaseFeatureValueExtensions
    {
        public static string ToDisplayString(this BaseFeatureValue baseFeatureValue)
        {
            switch (baseFeatureValue)
            {
                case BaseFeatureValue.Base:
                    return "Base package";
                default:
                    throw new ArgumentOutOfRangeException(nameof(baseFeatureValue));
            }
        }
    }
}
