namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Possible purpose types for Steps. There should be unique and recognized StepPurposeType for each mode (on top of None for generic steps without specific functionality),
    /// but this value is not to be hardcoded in a guidance software, it should rather use the available custom properties for setting the behaviours of such steps.
    /// </summary>
    public enum StepPurposeType
    {
        /// <summary>
        /// Used when Step has no specific purpose
        /// </summary>
        None = 0,

        /// <summary>
        /// Step functionality is linked to Startup.
        /// </summary>
        Startup, //3.0

        /// <summary>
        /// Step functionality is linked to Analysis.
        /// </summary>
        Analysis, //2.1

        /// <summary>
        /// Step functionality is linked to SolvantCorrection.
        /// </summary>
        SolventCorrection, //3.0

        /// <summary>
        /// Step functionality is linked to RMaxControl.
        /// </summary>
        RmaxControl, //3.0

        /// <summary>
        /// Step functionality is linked to ChannelNormalization.
        /// </summary>
        ChannelNormalization, //3.0

        /// <summary>
        /// Step functionality is linked to Conditioning.
        /// </summary>
        Conditioning, //3.0

        /// <summary>
        /// Step functionality is linked to General.
        /// </summary>
        General, //3.0

        /// <summary>
        /// Step functionality is linked to Immobilization.
        /// </summary>
        Immobilization, //3.0

        /// <summary>
        /// Step functionality is linked to Calibration.
        /// </summary>
        Calibration //3.0
    }
}
