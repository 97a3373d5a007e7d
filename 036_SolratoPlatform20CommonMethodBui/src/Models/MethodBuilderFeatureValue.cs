/*
 * Method builder features, numbered implicitly from 0 with Base first, in declaration order.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum MethodBuilderFeatureValue
    {
        Base,

        RMaxControl,

        CleanScreen,

        Calibration,

        ChannelNormalization,

        DualCommand,

        Dilution,

        EpitopeBinningSetup
    }
}
