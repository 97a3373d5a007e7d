/*
 * Builds one Ec50GroupModel per incoming curve group. Each group's stored settings entity is
 * matched by group key, or a default one is created when there is no match. The matched settings,
 * the group data and the mapped potency and normalization types go to the result-model factory,
 * whose missing-data output is handed to the group model. After the loop, the model entity's group
 * list is replaced with the entities actually used.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public static class Ec50GroupModelFactory
    {
        /// <summary>
        /// Matches names with string.Equals, which is case-sensitive. More than one match makes
        /// Single throw. A newly created default entity is not added to entity.Groups here.
        /// </summary>
        private static Ec50GroupEntity SettingsEntity(Ec50ModelEntity entity, string name)
        {
            var lists = entity.Groups.Where(g => g.Name.Equals(name)).ToList();
            if (lists.Any())
            {
                return lists.Single();
            }

            var newEntity = Ec50GroupModel.CreateDefaultEntity();
            newEntity.Name = name;
            return newEntity;
        }

        public static IReadOnlyCollection<Ec50GroupModel> Create(Ec50ModelEntity entity, IEnumerable<CurveAnalysisGroupData> groups)
        {
            List<Ec50GroupModel> result = new List<Ec50GroupModel>();
            List<Ec50GroupEntity> entities = new List<Ec50GroupEntity>();
            foreach (var current in groups)
            {
                Ec50GroupEntity calcEntity = SettingsEntity(entity, current.GroupModel.GroupKey);
                var helper = Ec50ResultModelFactory.Create(calcEntity,
                                                           current.Data,
                                                           current.GroupModel.GroupKey,
                                                           entity.RelativePotencyType.MapByNameFast<RelativePotencyType>(),
                                                           current.GroupModel, out CurveAnalysisMissingData missingData, entity.Normalize.MapByNameFast<NormalizationType>())
                                                 .ToList();
                var model = new Ec50GroupModel(calcEntity, helper,
                        entity.RelativePotencyType.MapByNameFast<RelativePotencyType>(),
                        current.GroupModel,missingData);
                result.Add(model);
                entities.Add(calcEntity);
            }
            // Replacing Groups keeps the entity list in step with the current groups. Stored
            // entries whose key no longer appears are dropped, and new defaults are kept.
            entity.Groups = entities;
            return result;
        }
    }
}
