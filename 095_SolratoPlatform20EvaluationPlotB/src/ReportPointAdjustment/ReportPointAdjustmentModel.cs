/*
 * Builds and drives a fixed chain of report-point adjustments: a data provider, then blank
 * subtraction, molecular-weight, capture and adjustment-for-control models, each created from the
 * one before it. Adjusted values are read from the last active link, or from the data provider
 * when no link is active. The chain is rebuilt from the persisted entity whenever data, filter or
 * response type change, and `_createFromNew` tells the rebuild whether child models should start
 * fresh. Applying one link un-applies every later link, and each link is flagged when an active
 * link follows it. `Initialize` must run before any other member, since the shared fields and the
 * chain are set up there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment
{
    public class ReportPointAdjustmentModel : ReportPointAdjustmentModelBase, IFeatureOwner, IAssignedAdjustmentResponseTypeProvider, IAdjustedReportPointProvider
    {
        /// <summary>
        /// The curve provider, filter model and active-curve provider are kept so that the
        /// parameterless update methods and the key setter can rebuild the chain later.
        /// </summary>
        private IReportPointAdjustmentCurveProvider _curveProvider;
        private CurveFilterModel _curveFilterModel;
        private AdjustmentModelFactory _adjustmentModelFactory;
        private IActiveCurveProvider _activeCurveProvider;
        /// <summary>
        /// Holds the chain in fixed order: data provider, blank, MW, capture, control. It starts
        /// empty, so the key setter does nothing until the chain has been built.
        /// </summary>
        private List<AdjustedModelBase> _listOfAdjustmentModels = new List<AdjustedModelBase>();

        /// <summary>
        /// Set when child entities have been reset to defaults. The next rebuild then passes true
        /// as createNew, and the full update methods clear the flag again.
        /// </summary>
        private bool _createFromNew;

        public ReportPointAdjustmentDataProvider ReportPointAdjustmentDataProvider { get; protected set; }

        public BlankSubtractionModel BlankSubtractionModel { get; protected set; }

        public MwAdjustmentModel MwAdjustmentModel { get; protected set; }

        public CaptureAdjustmentModel CaptureAdjustmentModel { get; protected set; }

        public AdjustmentForControlModel AdjustmentForControlModel { get; protected set; }

        public AdjustedModelBase LastAdjustedModel { get; protected set; }

        public AdjustmentResponseType AssignedAdjustmentResponseType
        {
            get { return ReportPointAdjustmentDataProvider.AssignedAdjustmentResponseType; }
        }

        public bool BlankAdjustmentsFeatureAvailable => BlankSubtractionModel.AdjustmentFeatureAvailable;

        public bool BlankAdjustmentsActive => BlankSubtractionModel.AdjustmentActive;
        public bool MwAdjustmentsActive => MwAdjustmentModel.AdjustmentActive;

        public bool AfcAdjustmentsActive => AdjustmentForControlModel.AdjustmentActive;
        public bool CaptureAdjustmentsActive => CaptureAdjustmentModel.AdjustmentActive;


        public override ReportPointDataModelKey ReportPointKeyForCalculation
        {
            get { return base.ReportPointKeyForCalculation; }
            set
            {
                // The old key is compared before it is overwritten. A reset is needed only when
                // the chain exists and the old key carried an injection model that differs from
                // the new one.
                bool updateValue;

                //May need if old model has different name from the age cuve filter e.g. Inject repeated and  injgroupd
                if (_listOfAdjustmentModels.Any() && base.ReportPointKeyForCalculation?.InjectionTypeAndIndexModel!= null)
                    updateValue = !Equals(base.ReportPointKeyForCalculation?.InjectionTypeAndIndexModel, value?.InjectionTypeAndIndexModel);
                else
                    updateValue = false;

                // Assigned before any rebuild so that every link and the rebuilt chain see the new
                // key.
                AssignReportPointKeyForCalculation(value);
                if (updateValue)
                {
                    // A different injection type invalidates the stored settings. The entity is
                    // reset to defaults and the chain is rebuilt fresh, which also un-applies
                    // every adjustment.
                    ResetEntityToDefaultValues();
                    _createFromNew = true;
                    UpdateAllData(_curveProvider, _curveFilterModel, AssignedAdjustmentResponseType);
                    return;
                }

                //Only update data if the model has been setup.
                if (!(_listOfAdjustmentModels.FirstOrDefault() != null && value != null))
                    return;

                //this will create the local report points
                if (!_listOfAdjustmentModels.All(m => m.AnyReportPoints))
                    UpdateAllData(_curveProvider, _curveFilterModel, AssignedAdjustmentResponseType);
            }
        }

        /// <summary>
        /// Sets the key on the base model and on every current link, so the chain never mixes keys.
        /// </summary>
        private void AssignReportPointKeyForCalculation(ReportPointDataModelKey value)
        {
            base.ReportPointKeyForCalculation = value;
            foreach (var model in _listOfAdjustmentModels)
            {
                model.ReportPointKeyForCalculation = value;
            }
        }

        public bool AnyAdjustmentActive =>
            _listOfAdjustmentModels.Any(adjustmentModel => adjustmentModel.AdjustmentActive);

        /// <summary>
        /// Factory entry point. The instance is created and then initialized, so the shared fields
        /// are in place before the chain is built.
        /// </summary>
        public static ReportPointAdjustmentModel Create(IReportPointAdjustmentCurveProvider curveProvider,
            ReportPointAdjustmentEntity entity, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey reportPointForCalculation, bool createNew, MarkerModel markerModel,
            AdjustmentModelFactory adjustmentModelFactory, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IActiveCurveProvider activeCurveProvider)

        {

            var model = new ReportPointAdjustmentModel();
            model.Initialize(curveProvider, entity, curveFilterModel, reportPointForCalculation, createNew, markerModel,
                adjustmentModelFactory, curveTooltipInjectionDataProvider, activeCurveProvider);
            return model;
        }

        protected void Initialize(IReportPointAdjustmentCurveProvider curveProvider, ReportPointAdjustmentEntity entity, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey reportPointForCalculation, bool createNew, MarkerModel markerModel,
            AdjustmentModelFactory adjustmentModelFactory, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IActiveCurveProvider activeCurveProvider)

        {
            // The response type stored on the entity is converted by name into the evaluation enum
            // for the base setup.
            InitializeBase(curveProvider, curveFilterModel, reportPointForCalculation, markerModel, entity.AdjustmentResponseType.MapByName<AdjustmentResponseType>(), activeCurveProvider);
            _curveProvider = curveProvider;
            _curveFilterModel = curveFilterModel;
            _activeCurveProvider = activeCurveProvider;

            // Fields and the entity are assigned before the chain is built, because the factory
            // calls below read them.
            Entity = entity;
            _adjustmentModelFactory = adjustmentModelFactory;

            CreateCollectionsAndAdjustments(entity, createNew);

            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
        }


        private void CreateCollectionsAndAdjustments(ReportPointAdjustmentEntity entity, bool createNew)
        {
            CreateListOfAdjustments(entity, createNew);
        }

        /// <summary>
        /// Uses the stored providers and the currently assigned response type.
        /// </summary>
        internal void UpdateAllSampleData()
        {
            UpdateAllSampleData(_curveProvider, _curveFilterModel, AssignedAdjustmentResponseType);
        }
        /// <summary>
        /// Refreshes the data provider and rebuilds the chain. Unlike UpdateAllData, it neither
        /// asks the provider to recreate its collections nor resets applied adjustments.
        /// </summary>
        internal void UpdateAllSampleData(IReportPointAdjustmentCurveProvider curveProvider, CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            ReportPointAdjustmentDataProvider.UpdateAllData(curveProvider, curveFilterModel, adjustmentResponseType);

            // The rebuild starts fresh only if an earlier default reset set `_createFromNew`.
            CreateCollectionsAndAdjustments((ReportPointAdjustmentEntity)Entity, _createFromNew);

            _createFromNew = false;

        }

        internal void UpdateAdjustmentResponseType(AdjustmentResponseType adjustmentResponseType)
        {
            // The full refresh is skipped when the response type is unchanged.
            if (ReportPointAdjustmentDataProvider.AssignedAdjustmentResponseType != adjustmentResponseType)
                UpdateAllData(_curveProvider, _curveFilterModel, adjustmentResponseType);
            
        }

        internal void UpdateAllData()
        {
            UpdateAllData(_curveProvider, _curveFilterModel, AssignedAdjustmentResponseType);
        }

        /// <summary>
        /// Full refresh: provider data, provider collections, a rebuilt chain, and a reset that
        /// un-applies everything. The fresh-start flag is consumed here.
        /// </summary>
        private void UpdateAllData(IReportPointAdjustmentCurveProvider curveProvider, CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            ReportPointAdjustmentDataProvider.UpdateAllData(curveProvider, curveFilterModel, adjustmentResponseType);
            
            ReportPointAdjustmentDataProvider.CreateCollectionsAndAdjustments();
            //update and create all of the model collections these may not be connected to the filter and are not  easily updated.
            CreateCollectionsAndAdjustments((ReportPointAdjustmentEntity)Entity, _createFromNew);
            ResetAdjustments();
            _createFromNew = false;
        }

        public bool ApplyAdjustmentAffectedByExclude(List<ICurveModel> changedCurves)
        {
            // A link is affected when any changed curve serves as one of its controls.
            var adjustmentModelsToApply = _listOfAdjustmentModels
                .Where(adjustment => adjustment.IsAnyCurveUsedAsControl(changedCurves)).ToList();

            // If even one link is affected, every link reassigns its local report points and
            // re-applies in chain order, so later links see updated upstream values.
            if (adjustmentModelsToApply.Any())
            {
                _listOfAdjustmentModels.ForEach(a => a.AssignLocalReportPoints());
                _listOfAdjustmentModels.ForEach(a => a.ApplyAdjustments());
            }


            return adjustmentModelsToApply.Any();
        }

        /// <summary>
        /// Returns the earliest affected link in chain order, or null when none is affected.
        /// </summary>
        public AdjustedModelBase FirstAdjustmentAffectedByExclude(List<ICurveModel> changedCurves)
        {
            return _listOfAdjustmentModels
                            .FirstOrDefault(adjustment => adjustment.IsAnyCurveUsedAsControl(changedCurves));
        }

        /// <summary>
        /// A filter change discards the stored settings. Child entities are replaced by defaults
        /// and the chain is rebuilt with createNew true. `_createFromNew` stays set until the next
        /// full update.
        /// </summary>
        internal void UpdateDataFromFilter(CurveFilterModel curveFilterModel, AdjustmentResponseType adjustmentResponseType)
        {
            ReportPointAdjustmentDataProvider.UpdateDataFromFilter(curveFilterModel, adjustmentResponseType);

            var entity = UpdateToDefaultEntity();

            CreateListOfAdjustments(entity, true);
        }

        

        private ReportPointAdjustmentEntity UpdateToDefaultEntity()
        {
            var entity = (ReportPointAdjustmentEntity)Entity;
            CreateDefaultEntitiesForChildren(entity);
            _createFromNew = true;

            return entity;
        }

        public static ReportPointAdjustmentEntity CreateDefaultEntity()
        {
            var entity = new ReportPointAdjustmentEntity();
            CreateDefaultEntitiesForChildren(entity);
            return entity;
        }

        /// <summary>
        /// Gives each child adjustment its own default entity and turns the top-level switch off.
        /// </summary>
        private static void CreateDefaultEntitiesForChildren(ReportPointAdjustmentEntity entity)
        {
            entity.UseAdjustments = false;
            entity.BlankSubtractionEntity = BlankSubtractionModel.CreateDefaultEntity();
            entity.MolecularWeightAdjustment = MwAdjustmentModel.CreateDefaultEntity();
            entity.CaptureAdjustment = CaptureAdjustmentModel.CreateDefaultEntity();
            entity.AdjustmentForControlEntity = AdjustmentForControlModel.CreateDefaultEntity();
        }

        

        public override void ResetEntityToDefaultValues()
        {
            // Only acts when the entity is a ReportPointAdjustmentEntity, and does nothing
            // otherwise.
            if (!(Entity is ReportPointAdjustmentEntity entity))
                return;

            entity.UseAdjustments = false;
            
            _listOfAdjustmentModels.ForEach(m => m.ResetEntityToDefaultValues());
        }

        protected void CreateListOfAdjustments(ReportPointAdjustmentEntity entity, bool createNew )
        {
            // The data provider is created only once and then reused by every later rebuild. The
            // four adjustment models are recreated each time.
            if (ReportPointAdjustmentDataProvider == null)
                ReportPointAdjustmentDataProvider = AdjustmentModelFactory.CreateReportPointAdjustmentDataProvider
                                (_curveProvider, entity, _curveFilterModel, ReportPointKeyForCalculation,
                                 MarkerModel, _activeCurveProvider);
            // Each model is built from the previous one, so the order here is the order in which
            // adjustments stack. Only blank and control receive createNew and their own child
            // entity. MW and capture read the whole entity.
            _listOfAdjustmentModels = new List<AdjustedModelBase>

            {
                ReportPointAdjustmentDataProvider,
                (BlankSubtractionModel = _adjustmentModelFactory.CreateBlankSubtractionModel(ReportPointAdjustmentDataProvider, ReportPointKeyForCalculation, MarkerModel, entity.BlankSubtractionEntity, createNew)),
                (MwAdjustmentModel = AdjustmentModelFactory.CreateMwAdjustmentModel(BlankSubtractionModel, ReportPointKeyForCalculation, MarkerModel, entity)),
                (CaptureAdjustmentModel = AdjustmentModelFactory.CreateCaptureAdjustmentModel(MwAdjustmentModel, ReportPointKeyForCalculation, MarkerModel, entity)),
                (AdjustmentForControlModel = _adjustmentModelFactory.CreateAdjustmentForControlModel(CaptureAdjustmentModel, ReportPointKeyForCalculation, MarkerModel, entity.AdjustmentForControlEntity, createNew))

            };

            // Example: if blank and capture are active, capture becomes the last adjusted model.
            // If none are active, the data provider is used.
            LastAdjustedModel = _listOfAdjustmentModels.LastOrDefault(a => a.AdjustmentActive) ?? _listOfAdjustmentModels.First();

            //Refresh properties that will have been lost.
            UpdateWillAffectOtherAdjustments();
        }

        /// <summary>
        /// Only the last adjusted link is asked for a value, and it builds on the links before it.
        /// </summary>
        public double? AdjustReportPoint(ReportPoints reportPoints, ReportPointDataModelKey reportPointKey)
        {
            return LastAdjustedModel.GetAdjustedValue(reportPoints, reportPointKey);
        }

        public override List<ReportPointModel> AllAdjustedValues()
        {
            return ReportPointAdjustmentDataProvider.AllAdjustedValues();
        }

        public override List<ReportPointModel> FilteredAdjustedValues()
        {
            // Delegates to the data provider's full adjusted list, the same call as
            // AllAdjustedValues.
            return ReportPointAdjustmentDataProvider.AllAdjustedValues();
        }

        public List<string> FindAvailableControlReportPoints(bool includeBaseline)
        {
            return ReportPointAdjustmentDataProvider.FindAvailableControlReportPoints(includeBaseline);
        }

        /// <summary>
        /// After the chosen link is applied or cleared, the links after it are un-applied and the
        /// "affects others" flags are recomputed.
        /// </summary>
        public void ApplyAdjustment(AdjustedModelBase model)
        {
            if (model.UseAdjustments)
                model.ApplyUsingAdjustments();
            else
                model.ApplyNotUsingAdjustments();

            ResetAdjustmentsAnSetLastUsed(model);
            UpdateWillAffectOtherAdjustments();
        }
        /// <summary>
        /// Walks the chain in order and un-applies every link after the given one. Example: for MW,
        /// capture and control are un-applied. The last used model is then recomputed from the
        /// active flags.
        /// </summary>
        private void ResetAdjustmentsAnSetLastUsed(AdjustedModelBase newLastAdjustedModel)
        {
            var unApply = false;

            foreach (var model in _listOfAdjustmentModels)
            {
                if (unApply)
                    model.UnApplyAdjustments();

                if (model == newLastAdjustedModel)
                    unApply = true;
            }
            LastAdjustedModel = _listOfAdjustmentModels.LastOrDefault(a=>a.AdjustmentActive) ?? _listOfAdjustmentModels.First();
        }

        /// <summary>
        /// Walks backwards, so every link before the last active one is flagged as affecting
        /// others. Example: blank and capture active gives control false, capture false, then MW,
        /// blank and provider true.
        /// </summary>
        private void UpdateWillAffectOtherAdjustments()
        {
            var foundActive = false;
            foreach (var model in _listOfAdjustmentModels.Reverse<AdjustedModelBase>())
            {
                if (foundActive)
                    model.AdjustmentsWillAffectOthers = true;
                else
                {
                    model.AdjustmentsWillAffectOthers = false;
                    if (model.AdjustmentActive)
                        foundActive = true;
                }


            }
        }

        //This is used to set the last adjusted model to the first adjustment and set the ref point and baseline point
        //to show units when the report point changes, if the last used adjustment model isn't the fitting model this is required
        //since the other models don't set the ref and baseline point and will cause the y to be calculated from the last property setting
        public void ResetAdjustments()
        {
            // Falls back to the data provider, the first link.
            LastAdjustedModel = _listOfAdjustmentModels.First();
            //don't want the report point selected to changed.
            base.SelectedReportPointTypeToView = ReportPointKeyForCalculation?.Name;

            _listOfAdjustmentModels.ForEach(a =>
            {
                a.ReportPointKeyForCalculation = ReportPointKeyForCalculation;
            });


            _listOfAdjustmentModels.ForEach(a =>
            {
                a.SelectedReportPointTypeToView = SelectedReportPointTypeToView;
            });

            // After the key and view are synchronized, every link is un-applied, so no stale
            // adjustment survives the report-point change.
            _listOfAdjustmentModels.ForEach(a => a.UnApplyAdjustments());


        }

        /// <summary>
        /// Returns one entry per link, five in all, and the entries may repeat.
        /// </summary>
        public  List<string> UsedReportPointTypes()
        {
            return _listOfAdjustmentModels.Select(m => m.ReportPointForCalculation).ToList();
        }

        public IEnumerable<Feature> GetUsedFeatures()
        {
            var features = new List<Feature>();
            

            // Only blank subtraction is reported as a used feature.
            if (BlankSubtractionModel.AdjustmentActive)
                features.Add(new PlotFeature(PlotFeatureValue.AdjustmentsBlankSubtraction));

            return features;
        }

        /// <summary>
        /// True when no link is active, or when blank is active while MW, capture and control are
        /// all inactive.
        /// </summary>
        public bool NoOrOnlyBlankActive()
        {
            if (!AnyAdjustmentActive)
                return true;
            if (BlankAdjustmentsActive && !AfcAdjustmentsActive && !CaptureAdjustmentsActive && !MwAdjustmentsActive )
                return true;
            return false;
        }
    }
}
