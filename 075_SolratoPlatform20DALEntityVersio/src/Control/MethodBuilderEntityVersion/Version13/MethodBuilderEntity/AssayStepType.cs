/*
 * Lists the kinds of assay step, numbered implicitly in declaration order from Conditioning at 0
 * to ChannelNormalization at 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
    public enum AssayStepType
    {
        Conditioning,
        Startup,
        Analysis,
        SolventCorrection,
        General,
        RmaxControl,
        Immobilization,
        Calibration,
        ChannelNormalization
    }
}
