/*
 * Copies a sensorgram template between its business model and its stored entity, in both
 * directions. The chart part goes through SensorgramChartTemplateMapper. Each group's id, lower
 * and upper limits, and left and right integration positions are copied field by field, in list
 * order.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public static class EpitopeBinningSensorgramTemplateMapper
    {
        public static EpitopeBinningSensorgramEntity MapToEntity(EpitopeBinningTemplateSensorgramModel model)
        {
            var entity = new EpitopeBinningSensorgramEntity
                             {
                                 SensorgramChartEntity = SensorgramChartTemplateMapper.MapToEntity(model.SensorgramChartModel)
                             };
            // ToList runs the projection now, so the entity receives a fixed list of new group
            // entities rather than a query over the model.
            var groups = model.Groups.Select(
                setting => new EpitopeBinningSensorgramGroupEntity
                               {
                                   GroupId = setting.GroupId,
                                   LowerLimit = setting.LowerLimit,
                                   UpperLimit = setting.UpperLimit,
                                   LeftIntegrationPos = setting.LeftIntegrationPos,
                                   RightIntegrationPos = setting.RightIntegrationPos
                               }).ToList();
            entity.Groups = groups;
            return entity;
        }

        public static EpitopeBinningTemplateSensorgramModel MapToModel(EpitopeBinningSensorgramEntity entity)
        {
            var model = new EpitopeBinningTemplateSensorgramModel { SensorgramChartModel = SensorgramChartTemplateMapper.MapToModel(entity.SensorgramChartEntity) };
            var groups = entity.Groups.Select(
                setting => new EpitopeBinningTemplateGroupModel
                               {
                                   GroupId = setting.GroupId,
                                   LowerLimit = setting.LowerLimit,
                                   UpperLimit = setting.UpperLimit,
                                   LeftIntegrationPos = setting.LeftIntegrationPos,
                                   RightIntegrationPos = setting.RightIntegrationPos
                               }).ToList();
            // Groups on the model has no setter and starts as an empty list from its constructor,
            // so the mapped groups are appended to it.
            model.Groups.AddRange(groups);
            return model;
        }
    }
}
