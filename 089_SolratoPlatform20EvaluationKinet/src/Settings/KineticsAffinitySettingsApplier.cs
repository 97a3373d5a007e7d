/*
 * Pushes one chosen setting onto every series in a sequence. Each method throws
 * ArgumentNullException for a null sequence and then works through the series one at a time. The
 * fit-model methods discard a series' fits and set its identifier when a fit exists or the
 * identifier differs, and report whether any series changed. Blank subtraction always discards
 * fits before recomputing subtraction and refreshing sample-curve relationships. The
 * affinity-range method skips read-only or unchanged series and logs acceptance state and fit
 * changes in the tracker before applying the range.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public static class KineticsAffinitySettingsApplier
    {
        /// <summary>
        /// Example: of three series, only one has a kinetics fit and all already use the given
        /// identifier; that one is reset and the result is true. An empty sequence returns false.
        /// </summary>
        public static bool ApplyKineticsFitModel(IEnumerable<SeriesModel> seriesModels, string kineticsModelIdentifier)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            var isNewModelApplied = false;

            foreach (var seriesModel in seriesModels)
            {
                // An existing fit forces a reset even when the identifier already matches, so
                // applying the same model again still clears old fits.
                if (seriesModel.FitExistsKinetics ||
                    string.Equals(seriesModel.SelectedKineticsFittingModelIdentifier, kineticsModelIdentifier, StringComparison.Ordinal) == false)
                {
                    seriesModel.DiscardKineticsFits();
                    seriesModel.SelectedKineticsFittingModelIdentifier = kineticsModelIdentifier;

                    isNewModelApplied = true;
                }
            }

            return isNewModelApplied;
        }

        public static bool ApplyAffinityFitModel(IEnumerable<SeriesModel> seriesModels, string affinityModelIdentifier)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            var isNewModelApplied = false;

            foreach (var seriesModel in seriesModels)
            {
                if (seriesModel.FitExistsAffinity ||
                    string.Equals(seriesModel.SelectedAffinityFittingModelIdentifier, affinityModelIdentifier, StringComparison.Ordinal) == false)
                {
                    seriesModel.DiscardAffinityFits();
                    seriesModel.SelectedAffinityFittingModelIdentifier = affinityModelIdentifier;

                    isNewModelApplied = true;
                }
            }

            return isNewModelApplied;
        }

        /// <summary>
        /// Forwards to each series with no change detection and no return value.
        /// </summary>
        public static void ApplyInitialValue(IEnumerable<SeriesModel> seriesModels, FitPurpose fitPurpose,
            string fitModelIdentifier, Parameters.TemplateParameterItem initialValueParameter)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var seriesModel in seriesModels)
            {
                seriesModel.ApplyInitialValue(fitPurpose, fitModelIdentifier, initialValueParameter);
            }
        }

        public static void ApplyKineticsAffinityPurpose(IEnumerable<SeriesModel> seriesModels, KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var seriesModel in seriesModels)
            {
                seriesModel.ApplyKineticsAffinityPurpose(kineticsAffinityPurpose);
            }
        }

        public static void ApplyBlankSubtractionSettings(
            IEnumerable<SeriesModel> seriesModels,
            BlankSubtraction.KineticsAffinityBlankSubtractionSettings blankSubtractionSettings)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var series in seriesModels)
            {
                // Fits are discarded first so that no fit made under the old subtraction settings
                // survives the recomputation that follows.
                series.DiscardCurrentFits();
                series.SetBlankSubtractionSettings(blankSubtractionSettings);
                series.UpdateBlankSubtraction();

                // Relationships are refreshed after the subtraction update so that they reflect
                // the newly subtracted curves.
                KineticsAffinityModelHelper.UpdateCurveRelationships(series.SampleCurves);
            }
        }

        public static void ApplyAffinityRangeSettings(bool useMachineLearning, bool isQualityPredictionColumnsAvailable,
            IEnumerable<SeriesModel> seriesModels, AffinityRangeModel affinityRange, ISeriesModelModificationTracker modificationTracker)
        {
            if (seriesModels == null)
            {
                throw new ArgumentNullException(nameof(seriesModels));
            }
            if (affinityRange == null)
            {
                throw new ArgumentNullException(nameof(affinityRange));
            }

            foreach (var series in seriesModels)
            {
                // Read-only series are protected only when machine learning is off; with it on
                // they are updated too.
                if (!useMachineLearning && AcceptanceStateHelper.IsSeriesReadOnly(series.AcceptanceState))
                {
                    continue;
                }

                // An unchanged range leaves the series untouched and adds nothing to the tracker.
                if (series.EqualsCurrentAffinityRangeSetting(affinityRange))
                {
                    continue;
                }

                // The prior acceptance state is recorded before it is reset to Undecided.
                if (series.AcceptanceState != AcceptanceState.Undecided)
                {
                    modificationTracker.AddModifiedAcceptanceState(series, series.AcceptanceState);

                    series.AcceptanceState = AcceptanceState.Undecided;
                }

                // Only series that had an affinity fit are marked for a possible refit.
                if (series.FitExistsAffinity)
                {
                    modificationTracker.AddSeriesToPotentiallyRefit(series);

                    series.DiscardAffinityFits();
                }

                // Every series reaching this point is logged as having a modified fit, whether or
                // not it had a fit.
                modificationTracker.AddModifiedFit(series);

                series.SetSelectedAffinityRangeSettings(affinityRange);

                // Runs after the new range is set, so the update reads the series with its new
                // settings.
                if (isQualityPredictionColumnsAvailable == false)
                {
                    series.MachineLearning.ClearKdFittedRmaxDividedByKdConstantRmax();
                }
                else
                {
                    series.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(series);
                }
            }
        }
    }
}
