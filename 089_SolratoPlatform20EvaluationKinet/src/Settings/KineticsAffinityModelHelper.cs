using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal static class KineticsAffinityModelHelper
    {
        public const string KineticsFittingModelKeyOneToOne = "OneToOne";
        public const string KineticsFittingModelKeyOneToOneDissociation = "OneToOneDissociation";
        public const string AffinityFittingModelKeySteadyState = "SteadyState";

        public const string DisplayTextSeparator = "; ";

        public static KineticGroupingMode GetGroupingModeInEntity(KineticsEntity entity)
        {
            return entity.GroupingMode.MapByName<KineticGroupingMode>();
        }

        public static void SetGroupingModeInEntity(KineticsEntity entity, GroupingModel groupingModel, KineticGroupingMode value)
        {
            // The entity mode is stored even when no serial grouping choice exists.
            entity.GroupingMode = value.MapByName<KineticGroupingModeDal>();
            // SingleOrDefault throws if more than one KineticsSerial choice exists. The choice is
            // included only for Serial mode and excluded for all others.
            var serialGroupingChoice = groupingModel.GroupingChoices.SingleOrDefault(g => g.ChoiceType == GroupingChoiceType.KineticsSerial);
            if (serialGroupingChoice == null)
            {
                return;
            }
            var include = value == KineticGroupingMode.Serial;
            serialGroupingChoice.IsIncluded = include;
        }

        public static string JoinCaption(IEnumerable<string> parts)
        {
            // Null and empty parts are dropped, so no doubled separators appear. For example, "A",
            // "", "B" gives "A; B".
            return string.Join(DisplayTextSeparator, parts.Where(s => string.IsNullOrEmpty(s) == false));
        }

        /// <summary>
        /// Returns an empty string unless a current affinity fit exists and its results are valid.
        /// </summary>
        public static string AffinityModelName(IFeatureSeriesModel series)
        {
            if (series == null)
            {
                return string.Empty;
            }
            if (series.FitExistsAffinity == false)
            {
                return string.Empty;
            }
            var fit = series.CurrentFitModelAffinity;
            if (fit == null || fit.Results.IsValid == false)
            {
                return string.Empty;
            }
            return fit.Settings.Name;
        }

        /// <summary>
        /// Same rule as AffinityModelName, applied to the kinetics fit.
        /// </summary>
        public static string KineticsModelName(SeriesModel series)
        {
            if (series == null)
            {
                return string.Empty;
            }
            if (series.FitExistsKinetics == false)
            {
                return string.Empty;
            }
            var fit = series.CurrentFitModelKinetics;
            if (fit == null || fit.Results.IsValid == false)
            {
                return string.Empty;
            }
            return fit.Settings.Name;
        }

        /// <summary>
        /// Finds a report point for the selected injection.
        /// The method searches for the first available and valid report point across all filtered curves.
        /// Note that not all curves may match the selected injection.
        /// However, since all plots represent experiments with the same experimental setup,
        /// using any valid report point is sufficient for most purposes.
        /// </summary>
        /// <param name="filterModel">The model containing curve data to search.</param>
        /// <returns>
        /// A ReportPointDataModelKey corresponding to the report point of the selected injection 
        /// within the filtered curves, or null if not found.
        /// </returns>
        public static ReportPointDataModelKey FindReportPointForSelectedInjection(
            CurveFilterModel filterModel)
        {
            // Returns the first non-null result across filtered curves. Curves without a matching
            // point are skipped. An empty filter, or no match in any curve, gives null.
            return filterModel.FilteredCurves
                .Select(c => AdjustedModelBase.FindFirstBindingLateReportPoint(c.ReportPoints.Keys.ToList()))
                .Where(k => k != null)
                .FirstOrDefault();
        }

        /// <summary>
        /// Check if the configured relative position is compatible with the requirements of the related rq prediction model
        /// </summary>
        /// <param name="applicationVersion"> As in IApplicationInfo.VersionMajor </param>
        public static bool IsRelativePositionSupportedByPredictionModel(int applicationVersion, IFeatureSeriesModel seriesModel)
        {
            // The AfterEnd position is accepted only when the application version supports it.
            // Every other position is always accepted.
            return AffinityRangeSupportedPositionsProvider.IsRelativePositionAfterEndSupported(applicationVersion)
                   || seriesModel.AffinityRangeSeriesSettings.SelectedRelativePosition != RelativePosition.AfterEnd;
        }

        public static bool IsExpectedRmaxRmaxControl(ICurveModel curve)
        {
            return curve.CurveOrigin.AnalysisStepPurpose == CycleDataModel.StepPurposeDataModelType.RmaxControl;
        }

        /// <summary>
        /// True only for a positive-control step whose "Analyte binding late" report point has an
        /// injection with the Rmax control type. A missing report point gives false.
        /// </summary>
        public static bool IsExpectedRmaxPositiveControl(ICurveModel curve)
        {
            if (curve.CurveOrigin.AnalysisStepPurpose != CycleDataModel.StepPurposeDataModelType.PositiveControl)
            {
                return false;
            }

            // The report point type is matched exactly and case-sensitively (ordinal comparison)
            // against the literal text.
            var reportPointKey = curve.ReportPoints.Keys.FirstOrDefault(k =>
                string.Equals(k.ReportPointType, "Analyte binding late", System.StringComparison.Ordinal));
            if (reportPointKey == null)
            {
                return false;
            }

            var analyteBindingLateReport = curve.ReportPoints.GetReportPoint(reportPointKey);
            return analyteBindingLateReport.HasInjection
                   && analyteBindingLateReport.InjectionModel.ControlTypeFromTypePatternPreferSubInjectionA() ==
                   ControlDataModelType.Rmax;
        }

        public static void UpdateCurveRelationships(IEnumerable<IKinCurveModel> curves)
        {
            foreach (var curve in curves)
            {
                curve.UpdateCurveRelationships();
            }
        }

        /// <summary>
        /// Get sample curve entities from the group and the prior curves. It is tricky because priorCurves
        /// can be subset from the sample curves and fewer than the group curves.
        /// </summary>
        public static IEnumerable<KinCurveEntity> GetSampleCurves(ICurveGroupModel group, IReadOnlyCollection<SampleCurveCollectionEntity> priorCurves)
        {
            var retVal = new List<KinCurveEntity>();
            // No prior curves gives an empty list, not null.
            if (priorCurves == null)
            {
                return retVal;
            }

            // Keeps the order of the group curves and includes only those found in the prior
            // curves. The result can therefore be shorter than the group. If a key occurs in
            // several prior collections, the first match is taken.
            var sampleCurves = group.Curves.ToList();
            var allCurves = priorCurves.SelectMany(p => p.CurveList).ToList();
            retVal.AddRange(sampleCurves.Select(curve =>
                    allCurves.FirstOrDefault(c => new StringKey(c.CurveKey).Equals(curve.CurveKey)))
                .Where(priorCurve => priorCurve != null));

            return retVal;
        }

        /// <summary>
        /// Calculate RmaxResponseUnitPerDalton from constantRmaxResponseUnit and ConstantRmaxDalton
        /// </summary>
        public static double CalculateConstantRmaxResponseUnitPerDalton(double constantRmaxResponseUnit, double constantRmaxDalton)
        {
            // For example, 1000 RU and 50000 Da give 0.02. The Dalton validation limit of at least
            // 1 keeps the divisor above zero.
            return constantRmaxResponseUnit / constantRmaxDalton;
        }

        public static bool IsRmaxControl(ICurveDataModel curveDataModel)
        {
            return curveDataModel.CurveOrigin.AnalysisStepPurpose == CycleDataModel.StepPurposeDataModelType.RmaxControl;
        }
    }
}
