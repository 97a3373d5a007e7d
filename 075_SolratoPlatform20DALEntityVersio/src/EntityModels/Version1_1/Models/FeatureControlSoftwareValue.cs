/*
 * Byte codes for control-software features, from Base at 0 to ChannelNormalization at 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum FeatureControlSoftwareValue : byte
    {
        Base = 0,
        RMaxControl = 1,
        CleanScreen = 2,
        Calibration = 3,
        ChannelNormalization = 4
    }
}
