/*
 * Converts between a marker definitions entity and a template model by mapping each definition
 * with MarkerDefinitionEvaluationTemplateMapper, in both directions. Each direction throws on a
 * null argument and materializes its result with ToList, so the mapping does not run again each
 * time the output is enumerated.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template
{
    public static class MarkerEvaluationTemplateMapper
    {
        public static MarkerEvaluationTemplateModel MapToModel(MarkerDefinitionsEntity entity)
        {
            if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

            // The definitions keep the order of the entity list.
            return new MarkerEvaluationTemplateModel
            {
                MarkerDefinitions = entity.MarkerDefinitionEntities.Select(MarkerDefinitionEvaluationTemplateMapper.MapToModel).ToList(),
            };
        }

        public static MarkerDefinitionsEntity MapToEntity(MarkerEvaluationTemplateModel model)
        {
            if (model == null) { throw new ArgumentNullException(nameof(model)); }

            return new MarkerDefinitionsEntity
            {
                MarkerDefinitionEntities = model.MarkerDefinitions.Select(MarkerDefinitionEvaluationTemplateMapper.MapToEntity).ToList()
            };
        }
    }
}
