using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.VariableEditor"/>.
    /// </summary>
    public enum VariableEditorFeatureValue
    {
        /// <summary>
        /// Each value switches an optional part of the variable editor on or off.
        /// </summary>
        RMaxControl,

        Calibration,

        ChannelNormalization
    }
}
