/*
 * EpitopeBinningFeature wraps an epitope binning value in the base Feature; its display text comes
 * from casting FeatureValue to EpitopeBinningFeatureValue and calling the extension here, which
 * names only EvaluationItem and throws ArgumentOutOfRangeException for anything else.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class EpitopeBinningFeatureValueExtensions
    {
        public static string ToDisplayString(this EpitopeBinningFeatureValue epitopeBinningFeatureValue)
        {
            switch (epitopeBinningFeatureValue)
            {
                case EpitopeBinningFeatureValue.EvaluationItem:

                    return "Epitope binning analysis evaluation item";
                default:
                    throw new ArgumentOutOfRangeException(nameof(epitopeBinningFeatureValue));
            }
        }
    }

    public class EpitopeBinningFeature : Feature
    {
        /// <summary>
        /// Takes any Enum rather than EpitopeBinningFeatureValue; ToDisplayString assumes it is the
        /// latter.
        /// </summary>
        public EpitopeBinningFeature(Enum featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((EpitopeBinningFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
