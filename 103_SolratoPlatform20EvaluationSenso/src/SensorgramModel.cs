/*
 * Coordinates a sensorgram evaluation item: it wraps a SensorgramEntity and the child models for
 * grouping, subtraction, alignment, table, thumbnails and injections. Curves flow from the
 * inherited CurveFilterModel's filtered set, through a filter that keeps only curves the chart's
 * alignments can apply to, into CurveSubtractionModel, and the subtracted curves are handed to
 * GroupingModel. SetCurves then flattens the selected groups into SampleCurves. Injection and
 * filter changes must be followed by the matching Update method, which refreshes alignments before
 * regrouping so that alignability is judged against current alignments. The grouping mode lives on
 * the entity, and setting it also rewrites which grouping choices are included.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    public sealed class SensorgramModel : EvaluationItemModel
    {
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;

        /// <summary>
        /// Typed view of the base's EntityBase; both properties share one object. The getter throws
        /// InvalidCastException if EntityBase holds another entity type.
        /// </summary>
        [NotNull]
        private SensorgramEntity Entity { get { return (SensorgramEntity)EntityBase; } set { EntityBase = value; } }

        /// <summary>
        /// Typed view of GuiStateBase; it casts in the same way as Entity.
        /// </summary>
        [NotNull]
        public SensorgramGuiStateModel GuiState { get { return (SensorgramGuiStateModel)GuiStateBase; } private set { GuiStateBase = value; } }

        public IAllCurvesCallback AllCurvesCallback { get; }

        #region Child Models

        public GroupingModel GroupingModel { get; }
        /// <summary>
        /// Holds the curves of the selected groups; only SetCurves refills it, and Curves exposes
        /// its values.
        /// </summary>
        private SelectableCurves SampleCurves { get; }
        public void DeselectAllCurves()
        {
            SampleCurves.DeselectAllCurves();
        }
        public CurveMarkerAssignmentModel SampleChartMarkerAssignments { get; }
        public SensorgramChartModel SensorgramChartModel { get; }
        public CurveSubtractionModel CurveSubtractionModel { get; }
        public SensorgramTableModel SensorgramTableModel { get; }
        public ThumbnailSettingsModel ThumbnailSettings { get; }
        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }
        public VariableAndResponseInjectionsModel VariableAndResponseInjections => VariableAndResponseInjectionProvider.VariableAndResponseInjections;
        /// <summary>
        /// Reads through the provider on each access, so callers always see the provider's current
        /// injection assignments.
        /// </summary>
        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> VariableInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.VariableInjections;
        /// <summary>
        /// Yields the ResponseInjections of the separated sub-injections.
        /// </summary>
        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> AllInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.ResponseInjections;

        #endregion

        #region Properties

        /// <summary>
        /// These groups hold subtracted curves because every path that fills GroupingModel passes
        /// the curves through CreateSubtractedCurves first.
        /// </summary>
        public IEnumerable<CurveGroupModel> SubtractedCurveGroups => GroupingModel.CurveGroups;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies; filter, marker, entity and audit logger go to the base. No
        /// child models are updated here, so callers must run the Update methods before relying on
        /// groups or alignments.
        /// </summary>
        public SensorgramModel(IEvaluationItemDataProvider dataProvider, 
            MarkerModel markerModel, 
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, 
            CurveFilterModel filterModel, 
            GroupingModel groupingModel, 
            SelectableCurves sampleCurves, 
            CurveMarkerAssignmentModel sampleChartMarkerAssignments, 
            ThumbnailSettingsModel thumbnailSettingsModel, 
            SensorgramChartModel sensorgramChartModel, 
            CurveSubtractionModel curveSubtractionModel, 
            SensorgramTableModel sensorgramTableModel, 
            SensorgramEntity entity,
            IGxPFeature gxPFeature,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger,
            SensorgramGuiStateModel guiState,
            IAllCurvesCallback allCurvesCallback)
            : base(dataProvider, markerModel, filterModel, entity, evaluationItemAuditTrailLogger)
        {
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            Entity = entity;
            GroupingModel = groupingModel;
            SampleCurves = sampleCurves;
            SampleChartMarkerAssignments = sampleChartMarkerAssignments;
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            ThumbnailSettings = thumbnailSettingsModel;
            SensorgramChartModel = sensorgramChartModel;
            CurveSubtractionModel = curveSubtractionModel;
            SensorgramTableModel = sensorgramTableModel;
            GxPFeature = gxPFeature;
            GuiState = guiState;
            AllCurvesCallback = allCurvesCallback;
        }

        #endregion


        #region Static Methods

        public static SensorgramEntity CreateDefaultEntity(IEvaluationItemDataProvider dataProvider, ICurveFilterDataProvider curveFilterDataProvider, IUserDefinedVariableProvider userDefinedVariableProvider, InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            return SensorgramEntityCreator.CreateDefaultEntity(dataProvider, curveFilterDataProvider, userDefinedVariableProvider, injectionAssignmentsProvider);
        }

        [NotNull]
        internal static IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            return SensorgramEntityCreator.DefaultSortOrder();
        }

        #endregion


        #region Feature Methods

        /// <summary>
        /// A variable injection change leaves alignments untouched and only resets the groups.
        /// </summary>
        public void UpdateAtVariableInjectionChanged()
        {
            GroupingModel.ResetGroups();
        }

        /// <summary>
        /// Alignments are dropped and rebuilt before the groups are reset.
        /// </summary>
        public void UpdateAtResponseInjectionChanged()
        {
            RecreateAlignments();
            GroupingModel.ResetGroups();
        }

        /// <summary>
        /// Alignments are refreshed first because CreateSubtractedCurves asks the alignments which
        /// curves are alignable. FilteredCurves is materialized separately for the table and for
        /// grouping.
        /// </summary>
        public void UpdateAfterFilterChanged()
        {
            UpdateAlignments();
            SensorgramTableModel.UpdateCurves(CurveFilterModel.FilteredCurves.ToList());
            UpdateSubtractedCurveGroups(CurveFilterModel.FilteredCurves.ToList());
        }

        /// <summary>
        /// Clears the subtraction model's stored subtracted curves before regrouping; the list
        /// overload below does not clear them.
        /// </summary>
        public void UpdateSubtractedCurveGroups()
        {
            CurveSubtractionModel.ClearSubtractedCurves();
            GroupingModel.SetCurves(CreateSubtractedCurves(CurveFilterModel.FilteredCurves));
        }

        public void UpdateSubtractedCurveGroups(List<ICurveModel> allCurvesFromFilter)
        {
            List<ICurveModel> subtractedCurves = CreateSubtractedCurves(allCurvesFromFilter).ToList();
            GroupingModel.SetCurves(subtractedCurves);
        }

        /// <summary>
        /// A null input returns null. Otherwise only curves the alignments accept reach the
        /// subtraction model: of three filtered curves with one alignable, GetSubtractedCurves
        /// receives a one-element list. If none are alignable, an empty list is returned without
        /// calling the subtraction model.
        /// </summary>
        private IEnumerable<ICurveModel> CreateSubtractedCurves(IEnumerable<ICurveModel> curves)
        {
            if (curves == null)
            {
                return null;
            }

            var alignableCurves = curves.Where(IsCurveAlignable).ToList();
            if (alignableCurves.Any())
            {
                return CurveSubtractionModel.GetSubtractedCurves(alignableCurves);
            }

            return new List<SubtractionCurveModel>();
        }

        private bool IsCurveAlignable(ICurveModel curve)
        {
            return SensorgramChartModel.AlignmentsModel.CanAlignmentsBeAppliedTo(curve);
        }

        /// <summary>
        /// The query is lazy and runs when SetValues enumerates it. SelectMany keeps a curve once
        /// per selected group that contains it.
        /// </summary>
        public void SetCurves()
        {
            var allSelectedCurves = GroupingModel
                .CurveGroups
                .Where(g => g.IsSelected)
                .SelectMany(g => g.Curves);

            SampleCurves.SetValues(allSelectedCurves);
        }

        public List<ICurveModel> Curves => SampleCurves.Values;

        public SensorgramCurveGroupingMode GroupingMode
        {
            // Maps between the DAL enum and the business enum by member name.
            get { return EnumConverter.MapByName<SensorgramCurveGroupingMode>(Entity.GroupingMode); }
            set
            {
                Entity.GroupingMode = EnumConverter.MapByName<SensorgramCurveGroupingModeDal>(value);

                // For Channel and Cycle, every choice is excluded and then exactly the matching
                // choice is included. Single throws if there is no choice of that type or more
                // than one. ToList is needed only to use List.ForEach.
                if (value == SensorgramCurveGroupingMode.Channel)
                {
                    GroupingModel
                        .GroupingChoices
                        .ToList()
                        .ForEach(g => g.IsIncluded = false);
                    GroupingModel
                        .GroupingChoices
                        .Single(g => g.ChoiceType == GroupingChoiceType.ChannelGroupingChoice)
                        .IsIncluded = true;
                }

                if (value == SensorgramCurveGroupingMode.Cycle)
                {
                    GroupingModel
                        .GroupingChoices
                        .ToList()
                        .ForEach(g => g.IsIncluded = false);
                    GroupingModel
                        .GroupingChoices
                        .Single(g => g.ChoiceType == GroupingChoiceType.CycleGroupingChoice)
                        .IsIncluded = true;
                }

                // None excludes all choices. Any other value changes the entity but leaves the
                // choices as they are.
                if (value == SensorgramCurveGroupingMode.None)
                {
                    GroupingModel
                        .GroupingChoices
                        .ToList()
                        .ForEach(g => g.IsIncluded = false);
                }
            }
        }

        /// <summary>
        /// Returns true at the first subtraction curve found among the keyed curves, and false for
        /// an empty key list.
        /// </summary>
        public bool IsAnySubtractionCurve([NotNull] List<IKey> curveKeys)
        {
            foreach (var curve in CurveFilterModel.CurvesFor(curveKeys))
            {
                if (CurveSubtractionModel.IsSubtractionCurve(curve))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion // Feature Methods


        #region Result Calculations

        /// <summary>
        /// Adds the curves behind CreateControlCurvesList's keys to the base candidates. AddRange
        /// does not remove a control curve that the base list already contains.
        /// </summary>
        protected override IEnumerable<ICurveModel> PendingResultUpdateCandidateCurves()
        {
            var candidates = base.PendingResultUpdateCandidateCurves().ToList();
            candidates.AddRange(CurveFilterModel.CurvesFor(
                CreateControlCurvesList().Select(c => c.CurveKey)));

            return candidates;
        }

        protected override void UpdateItemResultForCurveExcludeChanges(IReadOnlyList<ICurveModel> changedExcludeCurves)
        {
            // nothing needs to be done
        }

        #endregion

        /// <summary>
        /// Builds a new list on each call from the alignment features followed by the injection
        /// features.
        /// </summary>
        public override IEnumerable<Feature> GetUsedFeatures()
        {
            var usedFeatures = new List<Feature>();

            usedFeatures.AddRange(SensorgramChartModel.AlignmentsModel.GetUsedFeatures());
            usedFeatures.AddRange(GetUsedInjectionFeatures(VariableAndResponseInjections));

            return usedFeatures;
        }

        /// <summary>
        /// Only collects the related curve keys and copies them into a list; it does not update any
        /// model itself.
        /// </summary>
        [NotNull]
        public IEnumerable<IKey> UpdateAfterExcludeCurveOrMarkerChange(List<IKey> curveKeys)
        {
            return GetAllCurveRelations(curveKeys).ToList();
        }

        /// <summary>
        /// Unlike UpdateAlignments, existing alignments are removed first, so the update starts
        /// from none.
        /// </summary>
        public void RecreateAlignments()
        {
            SensorgramChartModel.AlignmentsModel.RemoveAlignments();
            UpdateAlignments();
        }

        public void UpdateAlignments()
        {
            SensorgramChartModel.AlignmentsModel.UpdateAlignments();
        }
    }
}
