/*
 * Wraps a PlotFeatureValue in the base Feature; display text comes from casting FeatureValue back
 * and calling its ToDisplayString.
 */
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public class PlotFeature : Feature
    {
        public PlotFeature(PlotFeatureValue plotFeatureValue) : base(plotFeatureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((PlotFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
