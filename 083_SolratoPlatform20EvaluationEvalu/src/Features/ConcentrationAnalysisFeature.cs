/*
 * ConcentrationFeature wraps a ConcentrationFeatureValue in the base Feature and builds its
 * display text by casting FeatureValue back to that enum and calling the extension here, which
 * knows only EvaluationItem; any other value throws ArgumentOutOfRangeException.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class ConcentrationFeatureValueExtensions
    {
        public static string ToDisplayString(this ConcentrationFeatureValue concentrationFeatureValue)
        {
            switch (concentrationFeatureValue)
            {
                case ConcentrationFeatureValue.EvaluationItem:

                    return "Concentration analysis evaluation item";
                default:
                    // Any enum value without a case, including an unnamed number cast to the enum,
                    // ends up here.
                    throw new ArgumentOutOfRangeException(nameof(concentrationFeatureValue));
            }
        }
    }

    public class ConcentrationFeature : Feature
    {
        public ConcentrationFeature(ConcentrationFeatureValue concentrationFeatureValue) : base(concentrationFeatureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((ConcentrationFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
