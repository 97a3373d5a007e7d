/*
 * Builds the report-point adjustment models and their data provider by forwarding each request to
 * the matching type's static Create method. The two settings fixed at construction, the
 * blank-adjustment availability flag and the tooltip injection data provider, are passed only to
 * the blank subtraction and adjustment-for-control models. That is why those two creators are
 * instance methods while the rest are static. The molecular weight and capture creators take their
 * sub-entity out of a whole ReportPointAdjustmentEntity, while the blank and control creators
 * receive their own entity and a createNew flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment
{
    public class AdjustmentModelFactory
    {
        /// <summary>
        /// Passed unchanged to every blank subtraction model this factory builds, and fixed for the
        /// factory's lifetime.
        /// </summary>
        private readonly bool _isBlankAdjustmentAvailable;
        /// <summary>
        /// Used only to hand to each adjustment-for-control model; the factory does not read it
        /// itself.
        /// </summary>
        private readonly CurveTooltipInjectionDataProvider _curveTooltipInjectionDataProvider;

        public AdjustmentModelFactory(bool isBlankAdjustmentAvailable,
            CurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            _isBlankAdjustmentAvailable = isBlankAdjustmentAvailable;
            _curveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
        }

        /// <summary>
        /// Uses no factory state; every argument goes to ReportPointAdjustmentDataProvider.Create
        /// in the same order it arrives.
        /// </summary>
        public static ReportPointAdjustmentDataProvider CreateReportPointAdjustmentDataProvider(
            IReportPointAdjustmentCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity,
            CurveFilterModel curveFilterModel,
            ReportPointDataModelKey selectedReportPoint,
            MarkerModel markerModel,
            IActiveCurveProvider activeCurveProvider)
        {
            return ReportPointAdjustmentDataProvider.Create(curveProvider, entity, curveFilterModel,
                selectedReportPoint, markerModel, activeCurveProvider);
        }

        public BlankSubtractionModel CreateBlankSubtractionModel(IAdjustedDataProvider reportPointDataProvider,
            ReportPointDataModelKey reportPointKeyForCalculation, MarkerModel markerModel, BlankSubtractionEntity entity, bool createNew)
        {
            // Argument order differs from this method's signature: the entity comes before the
            // key, then createNew, the marker model and the availability flag.
            return BlankSubtractionModel.Create(reportPointDataProvider, entity, reportPointKeyForCalculation, createNew,
                markerModel, _isBlankAdjustmentAvailable);
        }

        public static MwAdjustmentModel CreateMwAdjustmentModel(IAdjustedDataProvider reportPointDataProvider,
            ReportPointDataModelKey reportPointKeyForCalculation, MarkerModel markerModel, ReportPointAdjustmentEntity entity)
        {
            // Reads entity.MolecularWeightAdjustment, so a null entity throws here before Create
            // is reached.
            return MwAdjustmentModel.Create(reportPointDataProvider, entity.MolecularWeightAdjustment,
                reportPointKeyForCalculation, markerModel);
        }

        public static CaptureAdjustmentModel CreateCaptureAdjustmentModel(IAdjustedDataProvider reportPointDataProvider,
            ReportPointDataModelKey reportPointKeyForCalculation, MarkerModel markerModel, ReportPointAdjustmentEntity entity)
        {
            // Reads entity.CaptureAdjustment, so a null entity throws here before Create is
            // reached.
            return CaptureAdjustmentModel.Create(reportPointDataProvider, entity.CaptureAdjustment,
                reportPointKeyForCalculation, markerModel);
        }

        public AdjustmentForControlModel CreateAdjustmentForControlModel(IAdjustedDataProvider reportPointDataProvider,
            ReportPointDataModelKey reportPointKeyForCalculation, MarkerModel markerModel, AdjustmentForControlEntity entity, bool createNew)
        {
            // The tooltip provider given to the constructor is the only factory state this model
            // receives.
            return AdjustmentForControlModel.Create(reportPointDataProvider, entity, reportPointKeyForCalculation, createNew,
                markerModel, _curveTooltipInjectionDataProvider);
        }
    }
}
