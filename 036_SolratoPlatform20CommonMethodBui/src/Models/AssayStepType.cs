/*
 * Assay step kinds. Conditioning is pinned to 0 and each later member counts up by one in
 * declaration order.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum AssayStepType
    {
        Conditioning = 0,
        Startup,
        Analysis,
        SolventCorrection,
        General,
        RmaxControl,
        Immobilization,
        ConcentrationAnalysis,
        Calibration,
        ChannelNormalization,
        SetTemperature
    }
}
