/*
 * Builds the per-chart model bundles for a kinetics evaluation (samples, blanks, residuals,
 * references, affinity and on/off rate) from the stored KineticsEntity. Each bundle wraps the
 * entity's stored chart settings and caption for that chart in a ChartSettingsModel and a
 * ChartCaptionModel. It also pairs curves with the shared MarkerModel through
 * CurveMarkerAssignmentModel instances. The sample, blank, residual and reference builders each
 * start a new, empty SelectableCurves, while the affinity and on/off builders take one from the
 * caller, so their marker assignments act on that existing collection. System captions come from
 * delegates, so CaptionFactory runs only when a caption provider invokes them, using whatever the
 * captured series selection holds then.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal static class ChartRelatedModelsFactory
    {
        /// <summary>Creates <see cref="SampleRelatedModels"/>.</summary>
        public static SampleRelatedModels CreateSampleRelatedModels(
            KineticsEntity entity,
            MarkerModel markerModel,
            SeriesModelSelection seriesSelection,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            // Starts empty; the same instance is passed to both marker assignment models below and
            // to the returned bundle.
            SelectableCurves selectableSampleCurves = new SelectableCurves();
            // Two separate CurveMarkerAssignmentModel instances are built here and further down
            // from the same curves and marker model; this one fills the curve-marker slot of the
            // bundle and the later one fills the global-marker slot.
            CurveMarkerAssignmentModel curveMarkerAssignmentModel = new CurveMarkerAssignmentModel(selectableSampleCurves, markerModel);
            ChartSettingsModel sampleChartSettingsModel = new ChartSettingsModel(entity.SamplesChartSettings);
            // The lambda captures seriesSelection and the injection provider rather than a
            // finished caption, so CaptionFactory builds the system caption only when the provider
            // calls the delegate, not here.
            ChartCaptionModel chartCaptionModel = new ChartCaptionModel(
                entity.SamplesChartCaption,
                new SystemCaptionProvider(() => CaptionFactory.CreateSamplesSystemCaption(seriesSelection, variableAndResponseInjectionProvider)));
            // Only the sample bundle gets a chart-ranges model, and this is the one place in this
            // factory where the audit trail logger is used.
            SampleChartRangesModel sampleChartRangesModel = new SampleChartRangesModel(entity.SampleChartRanges, evaluationItemAuditTrailLogger);
            CurveMarkerAssignmentModel globalMarkerAssignmentModel = new CurveMarkerAssignmentModel(selectableSampleCurves, markerModel);

            return new SampleRelatedModels(selectableSampleCurves, curveMarkerAssignmentModel, sampleChartSettingsModel, chartCaptionModel, sampleChartRangesModel, globalMarkerAssignmentModel);
        }

        /// <summary>Creates <see cref="BlankRelatedModels"/>.</summary>
        public static BlankRelatedModels CreateBlankRelatedModels(
            KineticsEntity entity,
            MarkerModel markerModel,
            SeriesModelSelection seriesSelection,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            // Same construction as the sample bundle minus the chart-ranges model, so blanks need
            // no audit trail logger; this curve collection is new and separate from the sample
            // one.
            SelectableCurves selectableBlankCurves = new SelectableCurves();
            CurveMarkerAssignmentModel blankMarkerAssignmentModel = new CurveMarkerAssignmentModel(selectableBlankCurves, markerModel);
            ChartSettingsModel blankChartSettingsModel = new ChartSettingsModel(entity.BlanksChartSettings);
            ChartCaptionModel blankChartCaptionModel = new ChartCaptionModel(
                entity.BlanksChartCaption,
                new SystemCaptionProvider(() => CaptionFactory.CreateBlankSystemCaption(seriesSelection, variableAndResponseInjectionProvider)));
            // Fills the global-marker slot, built from the same blank curves and marker model as
            // the assignment model above.
            CurveMarkerAssignmentModel globalBlankMarkerAssignmentModel = new CurveMarkerAssignmentModel(selectableBlankCurves, markerModel);

            return new BlankRelatedModels(selectableBlankCurves, blankMarkerAssignmentModel, blankChartSettingsModel, blankChartCaptionModel, globalBlankMarkerAssignmentModel);
        }

        /// <summary>Creates <see cref="ResidualRelatedModels"/>.</summary>
        public static ResidualRelatedModels CreateResidualRelatedModels(
            KineticsEntity entity,
            MarkerModel markerModel,
            SeriesModelSelection seriesSelection,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            // Residual and reference bundles have no global-marker model: only one
            // CurveMarkerAssignmentModel is built over their new curve collection.
            SelectableCurves residualCurves = new SelectableCurves();
            CurveMarkerAssignmentModel residualMarkerAssignmentModel = new CurveMarkerAssignmentModel(residualCurves, markerModel);
            ChartSettingsModel residualChartSettingsModel = new ChartSettingsModel(entity.ResidualsChartSettings);
            ChartCaptionModel residualChartCaptionModel = new ChartCaptionModel(
                entity.ResidualsChartCaption,
                new SystemCaptionProvider(() => CaptionFactory.CreateResidualSystemCaption(seriesSelection, variableAndResponseInjectionProvider)));

            return new ResidualRelatedModels(residualCurves, residualMarkerAssignmentModel, residualChartSettingsModel, residualChartCaptionModel);
        }

        /// <summary>Creates <see cref="ReferenceRelatedModels"/>.</summary>
        public static ReferenceRelatedModels CreateReferenceRelatedModels(
            KineticsEntity entity,
            MarkerModel markerModel,
            SeriesModelSelection seriesSelection,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            SelectableCurves referenceCurves = new SelectableCurves();
            CurveMarkerAssignmentModel referenceMarkerAssignmentModel = new CurveMarkerAssignmentModel(referenceCurves, markerModel);
            ChartSettingsModel referenceChartSettingsModel = new ChartSettingsModel(entity.ReferenceChartSettings);
            ChartCaptionModel referenceChartCaptionModel = new ChartCaptionModel(
                entity.ReferenceChartCaption,
                new SystemCaptionProvider(() => CaptionFactory.CreateReferenceSystemCaption(seriesSelection, variableAndResponseInjectionProvider)));

            return new ReferenceRelatedModels(referenceCurves, referenceMarkerAssignmentModel, referenceChartSettingsModel, referenceChartCaptionModel);
        }

        /// <summary>Creates <see cref="AffinityRelatedModels"/>.</summary>
        public static AffinityRelatedModels CreateAffinityRelatedModels(
            KineticsEntity entity,
            SelectableCurves sampleCurves,
            MarkerModel markerModel,
            SeriesModelSelection seriesSelection,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            // No SelectableCurves is created here: the marker assignment works on the caller's
            // sampleCurves, so affinity markers apply to that same collection.
            CurveMarkerAssignmentModel affinityCurveMarkerAssignmentModel = new CurveMarkerAssignmentModel(sampleCurves, markerModel);
            ChartSettingsModel affinityChartSettingsModel = new ChartSettingsModel(entity.AffinityChartSettings);
            ChartCaptionModel affinityChartCaptionModel = new ChartCaptionModel(
                entity.AffinityChartCaption,
                new SystemCaptionProvider(() => CaptionFactory.CreateAffinitySystemCaption(seriesSelection, variableAndResponseInjectionProvider)));
            // Affinity range settings come from the entity's AffinityRangeSettingsEntity, a model
            // that none of the other bundles in this factory carry.
            AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettingsModel = new AffinityRangeAllSeriesSettingsModel(entity.AffinityRangeSettingsEntity);

            return new AffinityRelatedModels(affinityCurveMarkerAssignmentModel, affinityChartSettingsModel, affinityChartCaptionModel, affinityRangeAllSeriesSettingsModel);
        }

        /// <summary>Creates <see cref="OnOffRelatedModels"/>.</summary>
        public static OnOffRelatedModels CreateOnOffRelatedModels(
            KineticsEntity entity,
            SelectableCurves sampleCurves,
            MarkerModel markerModel,
            ResultTableModel resultTableModel,
            ISeriesModelProvider seriesModelProvider)
        {
            // Like the affinity bundle, this reuses the caller's sample curves rather than a new
            // collection.
            CurveMarkerAssignmentModel onOffCurveMarkerAssignmentModel = new CurveMarkerAssignmentModel(sampleCurves, markerModel);
            // The rate model is built by CreateOnOffRateModel, which can also be called on its own
            // from within the assembly.
            OnOffRateModel onOffRateModel = CreateOnOffRateModel(entity.OnOffRateEntity, resultTableModel, seriesModelProvider);

            return new OnOffRelatedModels(onOffCurveMarkerAssignmentModel, onOffRateModel);
        }

        /// <summary>
        /// Builds two parallel sets of models, one for the kinetics chart and one for the affinity
        /// chart, from the matching members of OnOffRateEntity. It then hands both sets and the
        /// entity to OnOffRateModel.
        /// </summary>
        internal static OnOffRateModel CreateOnOffRateModel(OnOffRateEntity onOffRateEntity, ResultTableModel resultTableModel, ISeriesModelProvider seriesModelProvider)
        {
            ChartSettingsModel kineticsChartSettingsModel = new ChartSettingsModel(onOffRateEntity.KineticsChartSettings);
            ChartSettingsModel affinityChartSettingsModel = new ChartSettingsModel(onOffRateEntity.AffinityChartSettings);
            // These captions take members of OnOffRateModel directly as the caption source, so
            // unlike the other charts no series selection or injection provider is involved.
            ChartCaptionModel kineticsChartCaptionModel = new ChartCaptionModel(onOffRateEntity.KineticsChartCaption, new SystemCaptionProvider(OnOffRateModel.OnOffRateChartSystemCaption));
            ChartCaptionModel affinityChartCaptionModel = new ChartCaptionModel(onOffRateEntity.AffinityChartCaption, new SystemCaptionProvider(OnOffRateModel.KdChartSystemCaption));
            // Both data-label models read from the same ResultTableModel and differ only in the
            // entity's label settings they wrap.
            DataLabelsModel kineticsDataLabelsModel = new DataLabelsModel(resultTableModel, onOffRateEntity.KineticsDataLabels);
            DataLabelsModel affinityDataLabelsModel = new DataLabelsModel(resultTableModel, onOffRateEntity.AffinityDataLabels);
            return new OnOffRateModel(onOffRateEntity, seriesModelProvider, kineticsChartSettingsModel, affinityChartSettingsModel, kineticsChartCaptionModel, affinityChartCaptionModel, kineticsDataLabelsModel, affinityDataLabelsModel);
        }
    }
}
