/*
 * Ties an epitope binning evaluation item's entity and GUI state to the grouping, filtering, curve
 * subtraction, sensorgram, table, heat map and bin chart models, which are injected and exposed as
 * properties or pass-throughs. The central rebuild works like this. The base class's filtered
 * curves are narrowed to those with assignable injections and handed to the sensorgram model as
 * alignment curves. The alignable ones are then turned into subtracted curves, self-subtracted
 * ones are dropped, and the result replaces GroupingModel's curves before the sensorgram groups
 * are refreshed. The public entry points differ mainly in what happens to alignments: construction
 * and filter changes reapply them, an injection change resets them first, and the parameterless
 * UpdateSubtractedCurveGroups leaves them alone. Changing GroupingMode writes the entity and
 * rebuilds which grouping choices are included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Feature = Solrato.Platform20.Common.FeatureManagement.Feature;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;


namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public sealed class EpitopeBinningModel : EvaluationItemModel
    {
        private readonly EpitopeBinningInjectionAssignmentsProvider _injectionAssignmentsProvider;
        private readonly SensorgramRelatedModels _sensorgramRelatedModels;
        private readonly TableRelatedModels _tableRelatedModels;
        private readonly EpitopeBinningResultMapperHeatMapBinChartModels _resultMapperHeatMapBinChart;

        public EpitopeBinningModel(IEvaluationItemDataProvider dataProvider,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider, MarkerModel markerModel, CurveFilterModel filterModel,
            GroupingModel groupingModel, InjectionAssignmentsCurveFilter injectionAssignmentsCurveFilter,
            EpitopeBinningAssignableInjectionsModel assignableInjections,
            EpitopeBinningCurveSubtractionModel epitopeBinningCurveSubtractionModel,
            SensorgramRelatedModels sensorgramRelatedModels, ThumbnailSettingsModel thumbnailSettingsModel,
            TableRelatedModels tableRelatedModels, EpitopeBinningEntity entity, IGxPFeature gxPFeature,
            EpitopeBinningGuiStateModel guiState,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger,
            EpitopeBinningResultMapperHeatMapBinChartModels resultMapperHeatMapBinChart,
            EpitopeBinningSelection selection,
            EpitopeBinningBinSettingsModel binningParameters,
            AntibodyNameModel antibodyNameModel,
            IUpdateModule updater,
            AssignableEpitopeBinningResultsProvider epitopeBinningResultsProvider)
            : base(dataProvider, markerModel, filterModel, entity, evaluationItemAuditTrailLogger)
        {
            // Every field must be assigned before the call at the end, because the rebuild reads
            // them.
            EntityBase = entity;
            GuiState = guiState;
            GroupingModel = groupingModel;
            InjectionAssignmentsCurveFilter = injectionAssignmentsCurveFilter;
            AssignableInjections = assignableInjections;
            EpitopeBinningCurveSubtractionModel = epitopeBinningCurveSubtractionModel;
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            _sensorgramRelatedModels = sensorgramRelatedModels;
            ThumbnailSettingsModel = thumbnailSettingsModel;
            _tableRelatedModels = tableRelatedModels;
            GxPFeature = gxPFeature;
            _resultMapperHeatMapBinChart = resultMapperHeatMapBinChart;
            Selection = selection;
            BinSettingsModel = binningParameters;
            AntibodyNameModel = antibodyNameModel;
            Updater = updater;
            EpitopeBinningResultsProvider = epitopeBinningResultsProvider;

            // Runs last because it uses the grouping, filter, subtraction and sensorgram members
            // assigned above. The alignment callback it passes is UpdateAlignments.
            CreateSubtractedCurveGroups();
        }

        /// <summary>
        /// Builds a fresh entity by forwarding all arguments to EpitopeBinningEntityCreator.Create.
        /// The model itself is not needed for this.
        /// </summary>
        public static EpitopeBinningEntity CreateDefaultEntity(ISingleRunAndChannelChecker singleRunAndChannelChecker, ICurveFilterDataProvider curveFilterDataProvider,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider, EpitopeBinningAssignableInjectionsEntity epitopeBinningAssignableInjectionsEntity,
            bool isImmobilizedLigandGroupingChoiceIncluded)
        {
            return EpitopeBinningEntityCreator.Create(singleRunAndChannelChecker, curveFilterDataProvider, injectionAssignmentsProvider, epitopeBinningAssignableInjectionsEntity,
                isImmobilizedLigandGroupingChoiceIncluded);
        }

        /// <summary>
        /// Throws InvalidCastException if EntityBase holds anything other than an
        /// EpitopeBinningEntity.
        /// </summary>
        private EpitopeBinningEntity Entity => (EpitopeBinningEntity) EntityBase;

        /// <summary>
        /// This flag and the two below are stored on the GUI state model, not here.
        /// </summary>
        public bool IsExcludedDataShown
        {
            get { return GuiState.IsExcludedDataShown; }
            set { GuiState.IsExcludedDataShown = value; }
        }

        public bool IsCurveMarkersShown
        {
            get { return GuiState.IsCurveMarkersShown; }
            set { GuiState.IsCurveMarkersShown = value; }
        }

        public bool IsSettingsVisible
        {
            get { return GuiState.IsSettingsVisible; }
            set { GuiState.IsSettingsVisible = value; }
        }

        /// <summary>
        /// Kept in the base class's GuiStateBase. The getter casts it back, so only an
        /// EpitopeBinningGuiStateModel should be stored there.
        /// </summary>
        public EpitopeBinningGuiStateModel GuiState
        {
            get => (EpitopeBinningGuiStateModel) GuiStateBase;

            private set => GuiStateBase = value;
        }

        public GroupingModel GroupingModel { get; }

        public InjectionAssignmentsCurveFilter InjectionAssignmentsCurveFilter { get; }

        public SensorgramChartSettingsModel SensorgramChartSettingsModel => _sensorgramRelatedModels.ChartSettingsModel;

        public ThumbnailSettingsModel ThumbnailSettingsModel { get; }

        public EpitopeBinningTableModel TableModel => _tableRelatedModels.Table;

        public CurveMarkerAssignmentModel TableMarkerAssignmentsModel => _tableRelatedModels.MarkerAssignments;

        public SelectableCurves TableCurves => _tableRelatedModels.Curves;

        public AlignmentsModel AlignmentsModel => _sensorgramRelatedModels.AlignmentsModel;

        public EpitopeBinningAssignableInjectionsModel AssignableInjections { get; }

        /// <summary>
        /// This and the next two properties read the provider's current InjectionAssignments on
        /// each access, so they follow the latest assignments rather than a snapshot.
        /// </summary>
        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> PrimaryAntibodyInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.PrimaryAntibodyInjections;

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> SecondaryAntibodyInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.SecondaryAntibodyInjections;

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> AntigenInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.AntigenInjections;

        public EpitopeBinningCurveSubtractionModel EpitopeBinningCurveSubtractionModel { get; }

        public IEpitopeBinningSensorgramModel EpitopeBinningSensorgramModel => _sensorgramRelatedModels.SensorgramModel;

        public HeatMapModel HeatMapModel => _resultMapperHeatMapBinChart.HeatMapModel;

        public EpitopeBinningResultMapper ResultMapper => _resultMapperHeatMapBinChart.EpitopeBinningResultMapper;

        public EpitopeBinningSelection Selection { get; }

        public BinChartModel BinChartModel => _resultMapperHeatMapBinChart.BinChartModel;

        public IBinChartMetadataSelectionModel BinChartMetadataSelectionModel => _resultMapperHeatMapBinChart.BinChartMetadataSelectionModel;

        public EpitopeBinningBinSettingsModel BinSettingsModel { get; }

        public AntibodyNameModel AntibodyNameModel { get; }

        public IUpdateModule Updater { get; }

        public AssignableEpitopeBinningResultsProvider EpitopeBinningResultsProvider { get; }

        public IBinChartColumnProvider BinChartColumnProvider => _resultMapperHeatMapBinChart.ColumnProvider;

        public IBinChartMetadataProvider BinChartMetadataProvider => _resultMapperHeatMapBinChart.BinChartMetadataProvider;

        /// <summary>
        /// Builds a new list on each read. SelectMany does not remove duplicates, so a curve held
        /// by two selected groups appears twice.
        /// </summary>
        public IReadOnlyCollection<ICurveModel> AllCurvesInSelectedGroups
        {
            get
            {
                return GroupingModel.CurveGroups.Where(g => g.IsSelected).SelectMany(g => g.AllCurves).ToList();
            }
        }

        /// <summary>
        /// Reports exactly one feature, marking this as an epitope binning evaluation item.
        /// </summary>
        public override IEnumerable<Feature> GetUsedFeatures()
        {
            return new List<Feature>{new EpitopeBinningFeature(EpitopeBinningFeatureValue.EvaluationItem)};
        }

        public EpitopeBinningCurveGroupingMode GroupingMode
        {
            // Converts the stored DAL enum into the business enum on every read.
            get => Entity.GroupingMode.MapByName<EpitopeBinningCurveGroupingMode>();

            set
            {
                // The entity is written first, so the stored mode changes even if one of the
                // Single lookups below throws.
                Entity.GroupingMode = value.MapByName<EpitopeBinningCurveGroupingModeDal>();

                // For Default, a fresh default grouping entity is built for the antigen's current
                // immobilized-ligand flag. Every choice is switched off, then only the choices
                // that entity includes are switched back on.
                if (value == EpitopeBinningCurveGroupingMode.Default)
                {
                    var groupingEntity = EpitopeBinningEntityCreator.CreateDefaultGroupingEntity(AssignableInjections.AntigenInjection.IsImmobilizedLigand);

                    // ToList is needed only so that ForEach can be called.
                    GroupingModel.GroupingChoices.ToList().ForEach(g => g.IsIncluded = false);

                    foreach (var groupingChoice in groupingEntity.GroupingChoices.Where(g => g.IsIncluded))
                    {
                        // Injection choices are matched on both InjectionGroupingType and
                        // ChoiceType. Single throws if zero or several models match that pair.
                        if (groupingChoice is InjectionGroupingChoiceEntity injectionGroupingChoiceEntity)
                        {
                            GroupingModel.GroupingChoices.Where(g => g is InjectionGroupingChoiceModel).Cast<InjectionGroupingChoiceModel>()
                                .Single(i =>
                                    i.InjectionGroupingType ==
                                    injectionGroupingChoiceEntity.InjectionGroupingType && i.ChoiceType ==
                                    injectionGroupingChoiceEntity.GroupingChoiceType).IsIncluded = true;
                        }
                        else
                        {
                            // Other choices are matched on ChoiceType alone. Single throws unless
                            // exactly one model has that type.
                            GroupingModel.GroupingChoices.Single(g => g.ChoiceType == groupingChoice.GroupingChoiceType).IsIncluded =
                                true;
                        }
                    }
                }

                // For AllCurves, only the all-curves choice stays included. For any other mode
                // value, the choices are left as they were.
                if (value == EpitopeBinningCurveGroupingMode.AllCurves)
                {
                    GroupingModel.GroupingChoices.ToList().ForEach(g => g.IsIncluded = false);
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.AllCurvesGroupingChoice).IsIncluded = true;
                }


                // Runs for every mode value: the sensorgram groups are refreshed, then the
                // alignments are recalculated.
                UpdateSensorgramAndAlignments();
            }
        }

        public void InitiateToDefaultBoundaries()
        {
            // The sensorgram model derives its default boundaries from the current assignable
            // injections.
            EpitopeBinningSensorgramModel.InitiateToDefaultBoundaries(AssignableInjections);
        }

        public void InitiateToDefaultBinChartSelectedMetadataSource()
        {
            BinChartMetadataProvider.InitiateToDefaultSelectedMetadataSource();
        }

        /// <summary>
        /// An injection change discards the existing alignments (SelectDefaultAlignments) while
        /// rebuilding. The sensorgram is told about the new assignment only after the new groups
        /// exist.
        /// </summary>
        public void UpdateAtSelectedInjectionChanged()
        {
            UpdateSubtractedCurveGroups(SelectDefaultAlignments);
            EpitopeBinningSensorgramModel.UpdateAfterInjectionAssignmentChanged();
        }

        public void UpdateAtFilteredCurvesChanged()
        {
            // Must come before the table update, so that TableModel receives the rebuilt curves
            // from GroupingModel.
            UpdateCurveGroupsWithFilteredCurves();
            TableModel.UpdateCurves(GroupingModel.Curves.ToList());
            EpitopeBinningSensorgramModel.UpdateAtFilteredCurvesChanged();
        }

        private void UpdateSensorgramAndAlignments()
        {
            EpitopeBinningSensorgramModel.UpdateGroups();
            UpdateAlignments();
        }

        private void UpdateCurveGroupsWithFilteredCurves()
        {
            // Same as CreateSubtractedCurveGroups: alignments are updated, not reset.
            CreateSubtractedCurveGroups();
        }

        public void UpdateImmobilizedLigandGroupingChoiceInclusion()
        {
            // Single throws unless exactly one immobilized-ligand choice exists. The choice is
            // included exactly when the antigen injection is an immobilized ligand.
            GroupingModel.GroupingChoices.Single(c => c is ImmobilizedLigandGroupingChoiceModel).IsIncluded = AssignableInjections.AntigenInjection.IsImmobilizedLigand;
        }

        public void UpdateAlignments()
        {
            AlignmentsModel.UpdateAlignments();
        }

        /// <summary>
        /// Removing first means UpdateAlignments starts from an empty set rather than adjusting the
        /// current alignments.
        /// </summary>
        private void SelectDefaultAlignments()
        {
            AlignmentsModel.RemoveAlignments();
            UpdateAlignments();
        }

        /// <summary>
        /// No-op callback for rebuilds that should leave alignments untouched.
        /// </summary>
        private void NoAlignmentUpdate() {}

        public void UpdateSubtractedCurveGroups()
        {
            UpdateSubtractedCurveGroups(NoAlignmentUpdate);
        }

        public void CreateSubtractedCurveGroups()
        {
            UpdateSubtractedCurveGroups(UpdateAlignments);
        }

        /// <summary>
        /// Full rebuild of the grouped curves. The callback decides what happens to the alignments
        /// and is handed to the sensorgram model together with the new alignment curves.
        /// </summary>
        public void UpdateSubtractedCurveGroups(Action alignmentUpdateFunc)
        {
            // Clearing first keeps subtracted curves from an earlier rebuild out of the new set.
            EpitopeBinningCurveSubtractionModel.ClearSubtractedCurves();
            // Materialized because the list is used twice: once for alignment and once for
            // subtraction.
            var alignableCurves = ApplyInjectionFilter(CurveFilterModel.FilteredCurves).ToList();
            // Happens before subtraction, which then keeps only curves AlignmentsModel reports as
            // alignable.
            EpitopeBinningSensorgramModel.SetAlignmentCurvesAndUpdateAlignment(alignableCurves, alignmentUpdateFunc);
            // Example: of 6 filtered curves, 4 have assignable injections and 3 of those are
            // alignable. The 3 go to the subtraction model, and any result marked self-subtracted
            // is dropped.
            var newCurves = RemoveSelfSubtractedCurves(CreateSubtractedCurves(alignableCurves).ToList());
            GroupingModel.SetCurves(newCurves);
            
            // Groups are refreshed only after GroupingModel holds the new curves.
            EpitopeBinningSensorgramModel.UpdateGroups();
        }

        /// <summary>
        /// Order matters here. Subtracted curves are recalculated first, boundaries are then
        /// renormalized from the updated groups, and finally the sensorgram redraws the selected
        /// interaction curves.
        /// </summary>
        public void UpdateAfterAlignmentChanged()
        {
            UpdateSubtractedCurvesAfterAlignmentChange();
            EpitopeBinningSensorgramModel.EpitopeBinningBoundaryModel.UpdateAfterNormalizeChanged(GroupingModel.CurveGroups);
            EpitopeBinningSensorgramModel.UpdateCurves(Selection.SelectedInteractionCurves);
        }

        /// <summary>
        /// Updates existing subtracted curves in place instead of rebuilding them. Curves in
        /// GroupingModel that are not SubtractionCurveModel are skipped.
        /// </summary>
        public void UpdateSubtractedCurvesAfterAlignmentChange()
        {
            foreach (var curve in GroupingModel.Curves)
            {
                if (curve is SubtractionCurveModel subCurve)
                {
                    subCurve.UpdateAfterAlignmentChanged();
                }
            }
        }

        private IEnumerable<SubtractionCurveModel> CreateSubtractedCurves(IEnumerable<ICurveModel> curves)
        {
            // A null input gives a null result instead of an empty sequence.
            if (curves == null)
                return null;

            var alignableCurves = curves.Where(IsCurveAlignable).ToList();

            // When no curve is alignable, an empty list is returned and the subtraction model is
            // not called.
            return alignableCurves.Any() ? EpitopeBinningCurveSubtractionModel.GetSubtractedCurves(alignableCurves) : new List<SubtractionCurveModel>();
        }

        private bool IsCurveAlignable(ICurveModel curve)
        {
            return AlignmentsModel.CanAlignmentsBeAppliedTo(curve);
        }

        /// <summary>
        /// Deferred: the filter is applied only when the result is enumerated, using the
        /// assignments current at that moment.
        /// </summary>
        public IEnumerable<ICurveModel> ApplyInjectionFilter(IEnumerable<ICurveModel> newCurves)
        {
            return newCurves.Where(InjectionAssignmentsCurveFilter.HasAssignableInjections);
        }

        private static IEnumerable<ICurveModel> RemoveSelfSubtractedCurves(List<SubtractionCurveModel> subtractedCurves)
        {
            // Also deferred, so GroupingModel.SetCurves receives a lazy sequence over the list.
            return subtractedCurves.Where(c => !c.SubtractionCurveRelationships.IsSelfSubtracted);
        }
    }
}
