namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Static class containing all the logic on how to copy settings from removed to new series in
    /// Kinetics and Affinity.
    /// </summary>
    public static class SeriesCopySettingsStrategy
    {
        /// <summary>
        /// Copies purpose, fitting model choices, blank subtraction, affinity range, fit model and
        /// constant Rmax settings. The removed series is only read from. Settings not listed here
        /// are not carried over.
        /// </summary>
        public static void CopySettingsFromRemovedToNewSeries(SeriesModel removedSeries, SeriesModel series)
        {
            series.KineticsAffinityPurpose = removedSeries.KineticsAffinityPurpose;
            series.SelectedKineticsFittingModelIdentifier = removedSeries.SelectedKineticsFittingModelIdentifier;
            series.SelectedAffinityFittingModelIdentifier = removedSeries.SelectedAffinityFittingModelIdentifier;
            series.BlankSubtractionSettings.CopyFrom(removedSeries.BlankSubtractionSettings);
            series.AffinityRangeSeriesSettings.CopyFrom(removedSeries.AffinityRangeSeriesSettings);
            series.CopyFitModelSettingsFrom(removedSeries);
            series.CopyConstantRmaxSettingsFrom(removedSeries);
        }
    }
}
