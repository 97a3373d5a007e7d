/*
 * Lists assay step kinds, numbered implicitly from Conditioning at 0 to SetTemperature at 9, which
 * is the last member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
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
        ChannelNormalization,
        SetTemperature
    }
}
