/*
 * Names nine assay step kinds; with no explicit values, Conditioning is 0 and ChannelNormalization
 * is 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    public enum AssayStepType
    {
        Conditioning, Startup, Analysis, SolventCorrection, General, RmaxControl, Immobilization, Calibration, ChannelNormalization
    }
}
