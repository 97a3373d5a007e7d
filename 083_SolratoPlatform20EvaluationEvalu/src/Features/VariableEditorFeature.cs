/*
 * VariableEditorFeature wraps a VariableEditorFeatureValue, one of three step purposes: Rmax
 * control, calibration or channel normalization. Its display text comes from the extension here,
 * which prefixes each with "Step purpose" and throws ArgumentOutOfRangeException for any value
 * without a case.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class VariableEditorFeatureExtensions
    {
        public static string ToDisplayString(this VariableEditorFeatureValue value)
        {
            switch (value)
            {
                case VariableEditorFeatureValue.RMaxControl:
                    return "Step purpose Rmax control";
                case VariableEditorFeatureValue.Calibration:
                    return "Step purpose Calibration";
                case VariableEditorFeatureValue.ChannelNormalization:
                    return "Step purpose Channel normalization";
                default:
                    // Any value beyond the three cases, such as a newly added enum member, lands
                    // here.
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
    }

    public class VariableEditorFeature : Feature
    {

        public VariableEditorFeature(VariableEditorFeatureValue featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((VariableEditorFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
