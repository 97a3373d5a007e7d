/*
 * Builds one PlaSettingsModel per curve group, choosing its settings entity, creating its result
 * models and then applying limits. Settings normally come from the stored entity with the same
 * group key, or from a new default. When a single stored settings entity has no results yet, it
 * serves as a template whose limits are copied into a new entity for every group. The stored list
 * is then replaced with the entities used, in group order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    public static class PlaSettingsModelFactory
    {
        /// <summary>
        /// Matches names with string.Equals, which is case-sensitive. More than one match makes
        /// Single throw.
        /// </summary>
        private static PlaSettingsModelEntity SettingsEntity(PlaModelEntity entity, string name)
        {
            var lists = entity.SettingModels.Where(g => g.Name.Equals(name)).ToList();
            if (lists.Any())
            {
                return lists.Single();
            }

            var newEntity = PlaSettingsModel.CreateDefaultEntity();
            newEntity.Name = name;
            return newEntity;
        }

        public static IReadOnlyCollection<PlaSettingsModel> Create(PlaModelEntity entity, IEnumerable<CurveAnalysisGroupData> groups, IUpdateCurveAnalysisTablesCallback callback)
        {
            var groupDatas = groups.ToList();
            // The template mode needs three things: a non-null first group, exactly one stored
            // settings model, and no results in that model. For example, one stored model with no
            // results and three groups yields three copies of its limits.
            var hasSameParameterSet = groupDatas.FirstOrDefault() != null && entity.SettingModels.Count == 1 && entity.SettingModels.Single().Results.Any() == false;

            var result = new List<PlaSettingsModel>();
            List<PlaSettingsModelEntity> entities = new List<PlaSettingsModelEntity>();

            foreach (var current in groupDatas)
            {
                var calcEntity = hasSameParameterSet ? TemplateEntity(entity.SettingModels.FirstOrDefault(), current.GroupModel.GroupKey) : SettingsEntity(entity, current.GroupModel.GroupKey);
                var helper = PlaResultModelFactory.Create(calcEntity,
                                                          current.Data,
                                                          current.GroupModel.GroupKey,
                                                          entity.RelativePotencyType.MapByNameFast<RelativePotencyType>(),
                                                          entity.Normalize.MapByNameFast<NormalizationType>(), current.GroupModel, out CurveAnalysisMissingData missingDat).ToList();
                // A group without result models gets NaN limits before its settings model is
                // built.
                if (helper.Any() == false)
                {
                    calcEntity.LowerLimit = double.NaN;
                    calcEntity.UpperLimit = double.NaN;
                }

                entities.Add(calcEntity);
                var plaSettingsModel = new PlaSettingsModel(calcEntity, helper, entity.RelativePotencyType.MapByNameFast<RelativePotencyType>(),
                    current.GroupModel, callback, missingDat);
                // Limits are applied only after the model is constructed with its entity and
                // result models.
                plaSettingsModel.SetLimits();
                result.Add(plaSettingsModel);
            }

            // Replacing SettingModels drops the template and any stored entries for groups that no
            // longer exist.
            entity.SettingModels = entities;
            return result;
        }

        /// <summary>
        /// Only the name and the two limits come from the template. Every other field keeps the
        /// value from CreateDefaultEntity.
        /// </summary>
        private static PlaSettingsModelEntity TemplateEntity(PlaSettingsModelEntity entity, string name)
        {
            PlaSettingsModelEntity entity1 = PlaSettingsModel.CreateDefaultEntity();
            entity1.Name = name;
            entity1.LowerLimit = entity.LowerLimit;
            entity1.UpperLimit = entity.UpperLimit;
            return entity1;
        }
    }
}
