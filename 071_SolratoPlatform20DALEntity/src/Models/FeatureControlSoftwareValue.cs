namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// FeatureControlSoftware feature entity context values
    /// </summary>
    public enum FeatureControlSoftwareValue : byte
    {
        /// <summary>
        /// Base context
        /// </summary>
        Base = 0,
        /// <summary>
        /// RMaxControl context
        /// </summary>
        RMaxControl = 1,
        /// <summary>
        /// CleanScreen context
        /// </summary>
        CleanScreen = 2,
        /// <summary>
        /// Calibration context
        /// </summary>
        Calibration = 3,
        /// <summary>
        /// ChannelNormalization context
        /// </summary>
        ChannelNormalization = 4,
        /// <summary>
        /// DualCommand context
        /// </summary>
        DualCommand = 5,
        /// <summary>
        /// Dilution context
        /// </summary>
        Dilution = 6
    }
}
