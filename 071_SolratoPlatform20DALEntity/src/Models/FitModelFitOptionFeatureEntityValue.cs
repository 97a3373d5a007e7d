namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// FitModelFitOption feature entity enumeration.
    /// </summary>
    public enum FitModelFitOptionFeatureEntityValue : byte
    {
        /// <summary>
        /// Fit option context OneToOne_ka_FitLocal
        /// </summary>
        OneToOne_ka_FitLocal,
        /// <summary>
        /// Fit option context OneToOne_ka_Fixed
        /// </summary>
        OneToOne_ka_Fixed,
        /// <summary>
        /// Fit option context OneToOne_kd_FitLocal
        /// </summary>
        OneToOne_kd_FitLocal,
        /// <summary>
        /// Fit option context OneToOne_kd_Fixed
        /// </summary>
        OneToOne_kd_Fixed,
        /// <summary>
        /// Fit option context OneToOne_tc_FitLocal
        /// </summary>
        OneToOne_tc_FitLocal,
        /// <summary>
        /// Fit option context OneToOne_RI_FitGlobal
        /// </summary>
        OneToOne_RI_FitGlobal,
        /// <summary>
        /// Fit option context SteadyState_KD_Fixed
        /// </summary>
        SteadyState_KD_Fixed,
        /// <summary>
        /// Fit option context OneToOne_Drift_FitLocal
        /// </summary>
        OneToOne_Drift_FitLocal,
        /// <summary>
        /// Fit option context OneToOne_Drift_FitGlobal
        /// </summary>
        OneToOne_Drift_FitGlobal,
        /// <summary>
        /// Fit option context OneToOne_Drift_Fixed_NonZero
        /// </summary>
        OneToOne_Drift_Fixed_NonZero
    }
}
