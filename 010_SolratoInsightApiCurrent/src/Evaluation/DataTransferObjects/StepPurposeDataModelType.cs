/*
 * Purpose of a run step, None (0) through Calibration (9); values follow declaration order, so
 * inserting or reordering members changes the stored numbers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum StepPurposeDataModelType
    {
        None,
        Startup,
        Analysis,
        SolventCorrection,
        RmaxControl,
        ChannelNormalization,
        Conditioning,
        General,
        Immobilization,
        Calibration
    }
}
