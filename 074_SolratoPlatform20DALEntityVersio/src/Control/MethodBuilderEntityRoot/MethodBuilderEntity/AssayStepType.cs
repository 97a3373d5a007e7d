/*
 * Lists the kinds of assay step; with no explicit values, Conditioning is 0 and
 * ChannelNormalization is 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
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
