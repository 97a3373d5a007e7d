namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// VariableEditor feature entity enumeration.
    /// </summary>
    public enum VariableEditorFeatureEntityValue : byte
    {
        /// <summary>
        /// RMaxControlContext.
        /// </summary>
        RMaxControl,
        /// <summary>
        /// CalibrationContext.
        /// </summary>
        Calibration,
        /// <summary>
        /// ChannelNormalizationConext.
        /// </summary>
        ChannelNormalization
    }
}
