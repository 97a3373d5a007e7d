using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Extension methods for <see cref="InjectionFeatureValue" />.
    /// </summary>
    public static class InjectionFeatureValueExtensions
    {

        /// <summary>
        /// To display string.
        /// </summary>
        /// <param name="injectionFeatureValue">Feature value.</param>
        /// <returns>Display string.</returns>
        public static string ToDisplayString(this InjectionFeatureValue injectionFeatureValue)
        {
            // Only DualInjection has a name. Any other value, including a new enum member without
            // a case here, throws ArgumentOutOfRangeException.
            switch (injectionFeatureValue)
            {
                case InjectionFeatureValue.Dual:
                    return "Dual injection";
                default:
                    throw new ArgumentOutOfRangeException(nameof(injectionFeatureValue));
            }
        }
    }
}
