using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.RmaxLigandDecay
{
    /// <summary>
    /// Report-point model for the surface-decay evaluation; control-channel adjustment is delegated
    /// to a single AdjustmentForControlModel held in a list of child adjustment models.
    /// </summary>
    public class RmaxLigandDecayModel : AdjustedModelBase
    {
        /// <summary>
        /// Report points are always extracted with the relative-response type for this
        /// model.
        /// </summary>
        public const AdjustmentResponseType AdjustmentResponseType = EvaluationManagement.ReportPointAdjustment.AdjustmentResponseType.RelativeResponse;

        public AdjustmentForControlModel AdjustmentForControlModel { get; protected set; }

        /// <summary>
        /// Reads and writes go straight through to the control adjustment model, so this throws if
        /// called before Initialize has created it.
        /// </summary>
        public override bool UseAdjustments
        {
            get => AdjustmentForControlModel.UseAdjustments;
            set => AdjustmentForControlModel.UseAdjustments = value;
        }

        public bool AdjustmentsWillAffectOthers
        {
            // stored in base and not stored in the entity because we don't want to have to repeat the same value in all entities
            // per pipeline
            // this propagates changes that are NOT carried by the entity
            get => base.AdjustmentsWillAffectOthers;
            set
            {
                // Returning early on an unchanged value avoids pushing the same setting to every
                // child model again.
                if (AdjustmentsWillAffectOthers == value) return;
                base.AdjustmentsWillAffectOthers = value;
                // Children must receive the value too, because it lives on each model's base
                // rather than in the entity.
                _listOfAdjustmentModels.ForEach(r => r.AdjustmentsWillAffectOthers = value);
            }
        }

        private List<AdjustedModelBase> _listOfAdjustmentModels;

        /// <summary>
        /// Construction goes through Initialize so the point collections exist before the child
        /// adjustment model is created from them.
        /// </summary>
        public static RmaxLigandDecayModel Create(
            IEvaluationCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity,
            CurveFilterModel curveFilterModel,
            bool createNew,
            ReportPointDataModelKey reportPointForCalculation,
            MarkerModel markerModel,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IActiveCurveProvider activeCurveProvider)
        {
            var model = new RmaxLigandDecayModel();
            // A null entity, filter model or curve provider throws ArgumentNullException from the
            // pass-through checks inside Initialize.
            model.Initialize(curveProvider, entity, curveFilterModel, createNew, reportPointForCalculation, markerModel, curveTooltipInjectionDataProvider, activeCurveProvider);
            return model;
        }

        protected void Initialize(
            IEvaluationCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity,
            CurveFilterModel curveFilterModel,
            bool createNew,
            ReportPointDataModelKey reportPointForCalculation,
            MarkerModel markerModel,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IActiveCurveProvider activeCurveProvider)
        {
            // setup model properties

            SetupAdjustedModelBase(
                PassThroughNonNull(entity).AdjustmentForControlEntity,
                null,
                markerModel,
                ExtractReportPointsFromCurves(PassThroughNonNull(curveFilterModel).CurvesFor(PassThroughNonNull(curveProvider).IncludedCurves.Select(c => c.CurveKey)), AdjustmentResponseType, activeCurveProvider),
                ExtractReportPointsFromCurves(curveFilterModel.FilteredCurves.ToList(), AdjustmentResponseType, activeCurveProvider),
                reportPointForCalculation);
            // X positions are set on both the full and the filtered point sets before any
            // collections are built from them.
            SetXPosition(AllReportPoints);
            SetXPosition(FilteredReportPoints);
            // create report point collections
            CreateReportPointCollections();

            // original value
            Entity = entity;

            //... create the entities from the incoming entities or new ones for each entity
            CreateListOfAdjustments(createNew, curveTooltipInjectionDataProvider);
        }

        /// <summary>
        /// These helpers validate an argument inline while it is being used in a larger expression.
        /// </summary>
        static IEvaluationCurveProvider PassThroughNonNull(IEvaluationCurveProvider curveProvider)
        {
            if (curveProvider == null) throw new ArgumentNullException(nameof(curveProvider));
            return curveProvider;
        }

        static ReportPointAdjustmentEntity PassThroughNonNull(ReportPointAdjustmentEntity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            return entity;
        }

        static CurveFilterModel PassThroughNonNull(CurveFilterModel curveFilterModel)
        {
            if (curveFilterModel == null) throw new ArgumentNullException(nameof(curveFilterModel));
            return curveFilterModel;
        }


        /// <summary>
        /// The default entity starts with control adjustment switched off, whatever default the
        /// control model itself supplies.
        /// </summary>
        public static ReportPointAdjustmentEntity CreateDefaultEntity()
        {
            var defaultEntity = new ReportPointAdjustmentEntity
                                    {
                                        AdjustmentForControlEntity = AdjustmentForControlModel.CreateDefaultEntity()
                                    };
            defaultEntity.AdjustmentForControlEntity.UseAdjustments = false;
            return defaultEntity;
        }

        /// <summary>
        /// Must run after Entity is assigned, since the child model is created from its
        /// AdjustmentForControlEntity.
        /// </summary>
        private void CreateListOfAdjustments(bool createNew, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            _listOfAdjustmentModels = new List<AdjustedModelBase>();
            _listOfAdjustmentModels.Add(
                AdjustmentForControlModel = AdjustmentForControlModel.Create(this, ((ReportPointAdjustmentEntity)(object)Entity).AdjustmentForControlEntity, ReportPointKeyForCalculation, createNew, MarkerModel, curveTooltipInjectionDataProvider));
        }

        private void CreateReportPointCollections()
        {
            // With either set missing there is nothing to split into sample, blank and control
            // points.
            if (FilteredReportPoints == null || AllReportPoints == null)
            {
                // exceptions will already have been thrown
                return;
            }

            // assign sample report points
            AssignSampleReportPoints(ExtractSampleReportPoints(FilteredReportPoints));

            // blanks references the same as this .. (back-off on this opinion, it's related to what's underneath the GUI)
            AssignBlankReportPoints(ExtractControlReportPoints(FilteredReportPoints, ReportPointControlType.Blank));

            // Blanks come from the filtered set, but negative-control points are taken from all
            // points, so filtering does not remove them.
            BlankReportPoints.AddRange(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.NegativeControl));

            // Cloned control chan data so that there are two sets.
            AssignControlReportPoints(BlankReportPoints.Select(r => r.Clone()).ToList());
            // Controls start as clones of the blanks, so later edits to one list do not change the
            // other; positive-control points are added only here.
            ControlReportPoints.AddRange(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.PositiveControl));
        }

        /// <summary>
        /// Callers get clones, so changing the returned points leaves this model's points
        /// untouched; the update flag is reset on every read.
        /// </summary>
        public override List<ReportPointModel> AllAdjustedValues()
        {
            AdjustmentsAllUpdatedSinceLastGet = false;
            return AllReportPoints.Select(r => r.Clone()).ToList();
        }

        public override List<ReportPointModel> FilteredAdjustedValues()
        {
            AdjustmentsFilteredUpdatedSinceLastGet = false;
            return FilteredReportPoints.Select(r => r.Clone()).ToList();
        }

        public double? CalculateAdjustmentForCycle(Guid runId, int cycleNumber, int channel)
        {
            return AdjustmentForControlModel.CalculateAdjustmentForCycle(runId, cycleNumber, channel);
        }

        /// <summary>
        /// This model never reports any curve as serving as a control.
        /// </summary>
        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels) => false;

        public override bool AdjustmentPossible => true;
    }
}
