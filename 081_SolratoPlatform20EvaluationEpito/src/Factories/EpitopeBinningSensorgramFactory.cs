/*
 * Builds the epitope binning sensorgram's models from its stored entity. CreateAlignment turns the
 * stored alignments entity into an alignments model, using preferred alignments drawn from the
 * alignment curves and assignable injections. That model is then passed into Create, where the
 * chart model and the returned sensorgram model both hold it. CreateGroups pairs each curve group
 * with a group entity and may rewrite entity.Groups so the two counts match.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    public static class EpitopeBinningSensorgramFactory
    {
        /// <summary>
        /// Preferred alignments combine a report point callback over the alignment curves with the
        /// assignable injections. They are applied to the alignments entity stored under the
        /// sensorgram chart entity, with true passed unchanged to
        /// EpitopeBinningAlignmentsModelFactory.Create.
        /// </summary>
        public static EpitopeBinningAlignmentsModel CreateAlignment(EpitopeBinningSensorgramEntity sensorgramEntity, IEpitopeBinningAlignmentCurves alignmentCurves, EpitopeBinningAssignableInjectionsModel assignableInjections)
        {
            var preferedAlignments = new EpitopeBinningPreferredAlignments(new EpitopeBinningPreferedReportPointCallback(alignmentCurves), assignableInjections);
            return EpitopeBinningAlignmentsModelFactory.Create(sensorgramEntity.SensorgramChartEntity.AlignmentsEntity, preferedAlignments, true);
        }

        public static EpitopeBinningSensorgramModel Create(EpitopeBinningSensorgramEntity sensorgramEntity
                                                         , SensorgramChartSettingsModel chartSettingsModel
                                                         , MarkerModel markerModel
                                                         , IGxPFeature gxPFeature
                                                         , SelectableCurves sensorgramCurves
                                                         , EpitopeBinningAssignableInjectionsModel assignableInjections
                                                         , GroupingModel groupingModel
                                                         , IUpdateModule updater
                                                         , EpitopeBinningAlignmentsModel alignmentsModel
                                                         , IEpitopeBinningAlignmentCurves alignmentCurvesProvider)
        {
            // One key provider is shared by the boundary model and the returned sensorgram model,
            // so both derive group keys from the same grouping model.
            var keyProvider = new EpitopeBinningGroupKeyProvider(groupingModel);
            // The marker assignment and the chart model use the caller's sensorgramCurves instance
            // rather than a copy.
            var sensorgramCurveMarkerAssignmentModel = new CurveMarkerAssignmentModel(sensorgramCurves, markerModel);
            var curveTooltipInjectionDataProvider = new EpitopeBinningCurveTooltipInjectionDataProvider(assignableInjections);
            var chartModel = new SensorgramChartModel(sensorgramCurves, alignmentsModel, chartSettingsModel, curveTooltipInjectionDataProvider);
            // Whether boundary lines start out shown is read from the chart settings once, at
            // creation.
            var boundaryModel = new EpitopeBinningBoundaryModel(keyProvider, updater, chartSettingsModel.BoundaryLinesShown);
            return new EpitopeBinningSensorgramModel(chartModel
                                                   , sensorgramCurveMarkerAssignmentModel
                                                   , assignableInjections
                                                   , gxPFeature
                                                   , boundaryModel
                                                   , groupingModel
                                                   , sensorgramEntity
                                                   , keyProvider
                                                   , alignmentCurvesProvider
                                                   , alignmentsModel);

        }

        /// <summary>
        /// Returns one group model per curve group, matched by position. With 3 curve groups and 3
        /// stored entities, entity i pairs with group i. With 3 curve groups and 1 stored entity,
        /// that entity is cloned 3 times into entity.Groups before pairing.
        /// </summary>
        public static IEnumerable<EpitopeBinningGroupModel> CreateGroups(List<ICurveGroupModel> curveGroups,
                                                                         EpitopeBinningSensorgramEntity entity,
                                                                         EpitopeBinningAlignmentsModel alignmentsModel)
        {
            // No curve groups yields an empty list and leaves entity.Groups untouched, even when
            // it holds stored groups.
            if (!curveGroups.Any())
            {
                return new List<EpitopeBinningGroupModel>();
            }

            // Equal counts reuse the stored group entities as they are, keeping each position's
            // settings.
            if (curveGroups.Count == entity.Groups.Count)
            {
                return CreateGroupsFromEntities(entity.Groups, curveGroups, alignmentsModel);
            }

            // When the counts differ, the first stored group is the template for every group, or a
            // default entity if none is stored. The other stored groups' settings are dropped.
            var masterGroup = entity.Groups.FirstOrDefault() ?? EpitopeBinningGroupModel.CreateDefaultEntity();
            // Writing back to entity.Groups keeps the stored count equal to the curve groups, so
            // the next call with the same groups takes the equal-count path.
            entity.Groups = curveGroups.Select(g => EpitopeBinningSensorgramGroupEntity.Clone(masterGroup)).ToList();
            return CreateGroupsFromEntities(entity.Groups, curveGroups, alignmentsModel);
        }

        private static IEnumerable<EpitopeBinningGroupModel> CreateGroupsFromEntities(List<EpitopeBinningSensorgramGroupEntity> entities,
                                                                                      List<ICurveGroupModel> curveGroups,
                                                                                      EpitopeBinningAlignmentsModel alignmentsModel)
        {
            // Index i pairs each entity with the curve group at the same position, so entities
            // must not outnumber curveGroups. ToList builds the models once instead of on every
            // enumeration.
            return entities.Select((t, i) => new EpitopeBinningGroupModel(t, alignmentsModel, curveGroups[i])).ToList();
        }
    }
}
