/*
 * Nine assay step kinds numbered by position, from Conditioning at 0 to ChannelNormalization at 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    public enum AssayStepType
    {
        Conditioning, Startup, Analysis, SolventCorrection, General, RmaxControl, Immobilization, Calibration, ChannelNormalization
    }
}
