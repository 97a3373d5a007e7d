namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// KineticsAffinity feature entity enumeration.
    /// </summary>
    public enum KineticsAffinityFeatureEntityValue : byte
    {
        /// <summary>
        /// KineticsAffinity feature on evaluation item level, sesorgrams with extrapolated curves
        /// </summary>
        ExtrapolatedCurves,
        /// <summary>
        /// KineticsAffinity feature on evaluation item level, displays an expected Rmax curve when baseline of sensorgram is changed
        /// </summary>
        ExpectedRmaxCurves,
        /// <summary>
        /// KineticsAffinity feature on evaluation item level, displays a reference sensorgram on top of kinetics sensorgram
        /// </summary>
        ReferenceSensorgrams,
        /// <summary>
        /// KineticsAffinity feature on analysis guidance level, contains quality conrol panel and predicted control of each ligand
        /// Predition visiable: guidance panel and predicted control will be shown
        /// </summary>
        QualityPrediction,
        /// <summary>
        /// KineticsAffinity feature on analysis guidance level, contains quality control panel only
        /// Predition Invisiable: guidance panel with predicted columns only; predicted control will not be shown
        /// </summary>
        ClassificationPanel,
        /// <summary>
        /// KineticsAffinity feature on analysis guidance level, displays grouped info in result table widget 
        /// </summary>
        ResultTableTabs,
        /// <summary>
        /// KineticsAffinity feature on analysis guidance level, table columns include quality control and predicted control
        /// </summary>
        QualityPredictionColumns
    }
}
