/*
 * Ties together the sensorgram chart, the per-group boundary model, the curve grouping and the
 * persisted sensorgram entity for epitope binning. Groups are built from the entity at
 * construction and built again from it whenever UpdateGroups runs, which also empties the chart's
 * curves. Default boundaries are set in two passes over the curve groups: integration positions
 * first, then lower horizontal lines taken from responses of self-pair curves. Responses and
 * blocking info are found by looking up each curve's group through the group key provider.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public class EpitopeBinningSensorgramModel : IEpitopeBinningSensorgramModel
    {
        /// <summary>
        /// This field is not readonly because ApplyTemplateGroupsEntity replaces its Groups, and
        /// later calls to UpdateGroups build from those groups.
        /// </summary>
        private EpitopeBinningSensorgramEntity _entity;
        private readonly IEpitopeBinningGroupKeyProvider _groupProvider;
        private readonly IEpitopeBinningAlignmentCurves _alignmentCurvesProvider;

        public EpitopeBinningSensorgramModel(SensorgramChartModel sensorgramChartModel,
            CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            EpitopeBinningAssignableInjectionsModel assignableInjections, IGxPFeature gxPFeature,
            EpitopeBinningBoundaryModel boundaryModel,
            GroupingModel groupingModel, EpitopeBinningSensorgramEntity entity,
            IEpitopeBinningGroupKeyProvider groupProvider,
            IEpitopeBinningAlignmentCurves alignmentCurvesProvider, EpitopeBinningAlignmentsModel alignmentsModel)
        {
            _entity = entity;
            GroupingModel = groupingModel;
            SensorgramChartModel = sensorgramChartModel;
            CurveMarkerAssignmentModel = curveMarkerAssignmentModel;
            AssignableInjections = assignableInjections;
            GxPFeature = gxPFeature;
            EpitopeBinningBoundaryModel = boundaryModel;
            _groupProvider = groupProvider;
            _alignmentCurvesProvider = alignmentCurvesProvider;
            AlignmentsModel = alignmentsModel;

            UpdateGroupsFromEntity(entity);
        }

        /// <summary>
        /// The new entity starts with an empty group list, and boundary lines and injections are
        /// shown on the chart.
        /// </summary>
        public static EpitopeBinningSensorgramEntity CreateDefaultEntity()
        {
            var entity = new EpitopeBinningSensorgramEntity();
            entity.SensorgramChartEntity = SensorgramChartModel.CreateDefaultEntity();
            entity.Groups = new List<EpitopeBinningSensorgramGroupEntity>();

            entity.SensorgramChartEntity.SensorgramChartSettingsEntity.ShowBoundaryLines = true;
            entity.SensorgramChartEntity.SensorgramChartSettingsEntity.IsInjectionsShown = true;

            return entity;
        }

        /// <summary>
        /// Groups are built from the template first. Then the template's groups are copied into the
        /// stored entity, so UpdateGroups keeps them.
        /// </summary>
        public void ApplyTemplateGroupsEntity(EpitopeBinningSensorgramEntity entity)
        {
            UpdateGroupsFromEntity(entity);
            _entity.Groups = entity.Groups;
        }

        private GroupingModel GroupingModel { get; }
        public EpitopeBinningAlignmentsModel AlignmentsModel { get; }
        public SensorgramChartModel SensorgramChartModel { get; }
        public EpitopeBinningBoundaryModel EpitopeBinningBoundaryModel { get; }
        public IGxPFeature GxPFeature { get; }
        public CurveMarkerAssignmentModel CurveMarkerAssignmentModel { get; }
        public EpitopeBinningAssignableInjectionsModel AssignableInjections { get; }
        public SelectableCurves Curves => SensorgramChartModel.SensorgramCurves;

        /// <summary>
        /// The curves go to the provider before the action runs, so the alignment update works on
        /// the new set.
        /// </summary>
        public void SetAlignmentCurvesAndUpdateAlignment(IEnumerable<ICurveModel> curves,
            System.Action alignmentUpdateAction)
        {
            _alignmentCurvesProvider.SetAlignmentCurves(curves);
            alignmentUpdateAction.Invoke();
        }

        /// <summary>
        /// Integration positions are placed before the horizontal lines, and the lines are computed
        /// through CalculateResponse on those same groups.
        /// </summary>
        public void InitiateToDefaultBoundaries(EpitopeBinningAssignableInjectionsModel injectionModel)
        {
            CalculateDefaultIntegrationPos(injectionModel);
            CalculateDefaultLowerHorizontalBoundaryLines();
        }

        /// <summary>
        /// Does nothing without an alignments model. Otherwise, each group's position is set from
        /// its first curve and the secondary antibody injection.
        /// </summary>
        private void CalculateDefaultIntegrationPos(EpitopeBinningAssignableInjectionsModel injectionModel)
        {
            if (AlignmentsModel == null) return;

            foreach (var curveGroupModel in GroupingModel.CurveGroups)
            {
                var curveModel = curveGroupModel.Curves.FirstOrDefault();
                var group = GetGroup(curveGroupModel.GroupKey);
                group.CalculateDefaultIntegrationPos(curveModel,
                    injectionModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection);
            }
        }

        private void CalculateDefaultLowerHorizontalBoundaryLines()
        {
            foreach (var curveGroupModel in GroupingModel.CurveGroups)
            {
                var responses = new List<double>();
                foreach (var curveModel in curveGroupModel.Curves)
                {
                    // A self-pair is a curve whose primary antibody matches its secondary
                    // antibody. The primary comes from the immobilized ligand name, or a
                    // placeholder if the name is missing, or else from the primary injection's
                    // solution.
                    var ligandSolution = AssignableInjections.PrimaryAntibodyInjection.IsImmobilizedLigand
                        ? new AntibodyIdentifier(curveModel.LigandModel.ImmobilizationLigandName ??
                                                  "<Missing immobilized ligand>")
                        : new AntibodyIdentifier(InjectionExtensions.GetSolution(curveModel, AssignableInjections
                            .PrimaryAntibodyInjection.TypeAndIndexAndSubInjection));

                    var secondAb = new AntibodyIdentifier(
                        InjectionExtensions.GetSolution(curveModel, AssignableInjections.SecondaryAntibodyInjection
                            .TypeAndIndexAndSubInjection));
                    if (ligandSolution.Equals(secondAb))
                    {
                        responses.Add(CalculateResponse(curveModel));
                    }
                }

                // NaN responses are dropped. The line sits one unit above the largest remaining
                // response, so responses 12.5, NaN and 8 give 13.5. Groups with no valid response
                // keep their current lines.
                var calculatedResponses = responses.Where(d => !double.IsNaN(d)).ToArray();
                if (calculatedResponses.Any())
                {
                    GetGroup(curveGroupModel.GroupKey).SetDefaultHorizontalBoundaryLines(
                        calculatedResponses.Max() + 1);
                }
            }
        }

        /// <summary>
        /// Selection is cleared, and the boundary model's groups are updated from the same
        /// materialized list.
        /// </summary>
        public void SetCurves(IEnumerable<ICurveModel> curves)
        {
            var list = curves.ToList();
            SensorgramChartModel.SensorgramCurves.SetValuesAndClearSelection(list);
            EpitopeBinningBoundaryModel.UpdateGroups(list);
        }

        /// <summary>
        /// Only the chart values are replaced, through SetValues and not the selection-clearing
        /// variant, and the boundary groups are left as they are.
        /// </summary>
        public void UpdateCurves(IEnumerable<ICurveModel> curves)
        {
            SensorgramChartModel.SensorgramCurves.SetValues(curves);
        }

        private void ClearCurves()
        {
	        SensorgramChartModel.SensorgramCurves.SetValuesAndClearSelection(new List<ICurveModel>());
        }

        public EpitopeBinningGroupModel GetGroup(string groupKey)
        {
            return EpitopeBinningBoundaryModel.GetGroup(groupKey);
        }

        /// <summary>
        /// Returns NaN when the curve's group key has no group.
        /// </summary>
        public double CalculateResponse(ICurveModel curve)
        {
            var group = GetGroup(_groupProvider.GetGroupKey(curve.CurveKey));
            return group?.CalculateResponse(curve.XyValues) ?? double.NaN;
        }

        /// <summary>
        /// Returns NoData when no group is found for the curve.
        /// </summary>
        public EpitopeBinningBlockResponse CalculateBlockingInfo(ICurveModel curve)
        {
            var group = GetGroup(_groupProvider.GetGroupKey(curve.CurveKey));
            return group?.CalculateBlockingInfo(curve.XyValues) ?? EpitopeBinningBlockResponse.NoData;
        }

        /// <summary>
        /// Builds group models for the current curve groups from the entity and alignments, then
        /// replaces all groups in the boundary model.
        /// </summary>
        private void UpdateGroupsFromEntity(EpitopeBinningSensorgramEntity entity)
        {
            var epitopeBinningGroups = GroupingModel.CurveGroups.Cast<ICurveGroupModel>().ToList();
            var result = EpitopeBinningSensorgramFactory.CreateGroups(epitopeBinningGroups, entity, AlignmentsModel);
            EpitopeBinningBoundaryModel.UpdateAllGroups(result.ToList());
        }

        public void DeselectAllSensorgramChartCurves()
        {
            Curves.DeselectAllCurves();
        }

        /// <summary>
        /// Groups are rebuilt from the stored entity and then the chart's curves are emptied, so
        /// callers have to supply curves again afterwards.
        /// </summary>
        public void UpdateGroups()
        {
            UpdateGroupsFromEntity(_entity);
            ClearCurves();
        }

        public void UpdateAtFilteredCurvesChanged()
        {
            UpdateGroups();
        }

        public void UpdateAfterInjectionAssignmentChanged()
        {
            UpdateGroups();
        }
    }
}
