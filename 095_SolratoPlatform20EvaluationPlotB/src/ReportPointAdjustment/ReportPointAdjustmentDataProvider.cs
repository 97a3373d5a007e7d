/*
 * Builds and refreshes report point collections for one report point adjustment, tied to a
 * persisted adjustment entity. Create constructs the provider and runs Initialize, which sets up
 * the base state from the entity's response type, stores the curve providers and the entity, and
 * then seeds the adjusted responses and the blank, control and sample collections. Later refreshes
 * go through AssignAllAndFilteredReportPoints, which re-extracts points from the curves, keeps
 * only those of the calculation key's injection, and writes the response type back into the
 * entity.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment
{
    public class ReportPointAdjustmentDataProvider : ReportPointAdjustmentModelBase
    {
        /// <summary>
        /// Same object as the base Entity, kept with its concrete type so the response type can be
        /// read from and written to it directly.
        /// </summary>
        private ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        private IReportPointAdjustmentCurveProvider _curveProvider;
        private IActiveCurveProvider _activeCurveProvider;

        /// <summary>
        /// Converted by enum member name in both directions, so the DAL and model enums need
        /// matching member names; the setter writes straight into the entity.
        /// </summary>
        public AdjustmentResponseType AssignedAdjustmentResponseType
        {
            get => EnumConverter.MapByName<AdjustmentResponseType>(ReportPointAdjustmentEntity.AdjustmentResponseType);
            private set => ReportPointAdjustmentEntity.AdjustmentResponseType = EnumConverter.MapByName<AdjustmentResponseTypeDal>(value);
        }


        public static ReportPointAdjustmentDataProvider Create(IReportPointAdjustmentCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey reportPointForCalculation, MarkerModel markerModel,
            IActiveCurveProvider activeCurveProvider)
        {
            var ret = new ReportPointAdjustmentDataProvider();
            ret.Initialize(curveProvider, entity, curveFilterModel, reportPointForCalculation, markerModel,
                activeCurveProvider);
            return ret;
        }

        protected void Initialize(IReportPointAdjustmentCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey reportPointForCalculation, MarkerModel markerModel,
            IActiveCurveProvider activeCurveProvider)
        {
            // The base receives the response type stored in the entity, so a provider restored
            // from a saved entity starts with that entity's setting.
            InitializeBase(curveProvider, curveFilterModel, reportPointForCalculation, markerModel,
                EnumConverter.MapByName<AdjustmentResponseType>(entity.AdjustmentResponseType), activeCurveProvider);
            _curveProvider = curveProvider;
            _activeCurveProvider = activeCurveProvider;

            Entity = entity;
            ReportPointAdjustmentEntity = entity;
            // Runs last because it reads the report point collections that are set up during the
            // steps above.
            CreateCollectionsAndAdjustments();
        }

        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels)
        {
            // Always answers no for every curve list, including an empty one.
            return false;
        }

        public override List<ReportPointModel> AllAdjustedValues()
        {
            // Clears the change flag before returning, so the flag only reports changes made after
            // this call.
            AdjustmentsAllUpdatedSinceLastGet = false;
            // Callers get clones, so changes to the returned list or its items do not reach
            // AllReportPoints.
            return AllReportPoints.Select(r => r.Clone()).ToList();
        }

        public override List<ReportPointModel> FilteredAdjustedValues()
        {
            AdjustmentsFilteredUpdatedSinceLastGet = false;
            return FilteredReportPoints.Select(r => r.Clone()).ToList();
        }

        internal void UpdateAllData(IReportPointAdjustmentCurveProvider curveProvider,
            CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            AssignAllAndFilteredReportPoints(curveProvider, curveFilterModel, adjustmentResponseType);
        }

        public void AssignAllAndFilteredReportPoints(IReportPointAdjustmentCurveProvider curveProvider,
            CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            // Runs before the key check, so the entity's response type is updated even when both
            // lists are cleared.
            AssignedAdjustmentResponseType = adjustmentResponseType;
            if (ReportPointKeyForCalculation == null)
            {
                // With no calculation key there is no injection to match, so both collections are
                // set to empty lists.
                AssignAllAndFilteredReportPoints(new List<ReportPointModel>(), new List<ReportPointModel>());
                return;
            }

            // All points come from the included curves, looked up through the filter model;
            // filtered points come only from the filter's current curves. Either way, only points
            // whose injection type and index equal the key's are kept, so points from other
            // injections are dropped.
            var allReportPoints = ExtractReportPointsFromCurves(
                    curveFilterModel.CurvesFor(curveProvider.IncludedCurves.Select(c => c.CurveKey)),
                    adjustmentResponseType, _activeCurveProvider)
                .Where(r => r.OriginalReportPointDataModel.InjectionModel.InjectionTypeAndIndexModel.Equals(
                    ReportPointKeyForCalculation.InjectionTypeAndIndexModel)).ToList();
            var filteredReportPoints = ExtractReportPointsFromCurves(
                    curveFilterModel.FilteredCurves.ToList(),
                    adjustmentResponseType, _activeCurveProvider)
                .Where(r => r.OriginalReportPointDataModel.InjectionModel.InjectionTypeAndIndexModel.Equals(
                    ReportPointKeyForCalculation.InjectionTypeAndIndexModel)).ToList();

            AssignAllAndFilteredReportPoints(allReportPoints, filteredReportPoints);
        }

        public void CreateCollectionsAndAdjustments()
        {
            // Both adjusted values start out equal to the unadjusted relative response or slope,
            // so an adjustment that later changes nothing leaves them at that value.
            AllReportPoints.ForEach((ReportPointModel rp) => rp.AdjustedResponseIn = rp.RelativeResponseOrSlope);
            AllReportPoints.ForEach((ReportPointModel rp) => rp.AdjustedResponseOut = rp.RelativeResponseOrSlope);
            CreateControlAndBlankReportPointCollections();
            AssignSampleReportPoints(
                ExtractSampleReportPoints(FilteredReportPoints));
        }

        /// <summary>
        /// Blank collection = Blank points + NegativeControl points + concentration-zero points.
        /// Control collection = clones of those blank entries + PositiveControl points. For
        /// example, 3 blanks, 1 negative control, 2 zero-concentration and 2 positive controls give
        /// 6 blank and 8 control entries.
        /// </summary>
        public void CreateControlAndBlankReportPointCollections()
        {
            if (AllReportPoints == null)
            {
                return;
            }

            // Marks the concentration-zero points before ExtractConcentrationZeroReportPoints
            // reads them further down.
            SetConcentrationZeroReportPoints(AllReportPoints);
            AssignBlankReportPoints(
                ExtractControlReportPoints(
                    AllReportPoints,
                    ReportPointControlType.Blank));

            BlankReportPoints.AddRange(
                ExtractControlReportPoints(
                    AllReportPoints,
                    ReportPointControlType.NegativeControl));
            BlankReportPoints.AddRange(ExtractConcentrationZeroReportPoints(AllReportPoints));
            // The control list is seeded from clones of the blank entries and not from the
            // BlankReportPoints list object, so the later AddRange grows only ControlReportPoints.
            AssignControlReportPoints(
                BlankReportPoints.Select(r => r.Clone())
                    .ToList());

            ControlReportPoints.AddRange(
                ExtractControlReportPoints(
                    AllReportPoints,
                    ReportPointControlType.PositiveControl));
        }

        /// <summary>
        /// Re-extracts the points with the curve provider stored at initialization and then
        /// rebuilds the samples from the new filtered points. The adjusted values and the blank and
        /// control collections are not rebuilt here.
        /// </summary>
        internal void UpdateDataFromFilter(CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            AssignAllAndFilteredReportPoints(_curveProvider, curveFilterModel, adjustmentResponseType);
            AssignSampleReportPoints(
                ExtractSampleReportPoints(FilteredReportPoints));
        }
    }
}
