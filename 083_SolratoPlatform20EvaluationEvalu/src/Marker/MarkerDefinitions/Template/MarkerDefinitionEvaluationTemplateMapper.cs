/*
 * Converts between stored marker definition entities and template models in both directions. Each
 * mapping copies name and description and translates the type enum by name. The template model has
 * no key, so keys are not carried through either mapping. A null argument throws
 * NullReferenceException.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template
{
	internal static class MarkerDefinitionEvaluationTemplateMapper
	{
		public static MarkerDefinitionEvaluationTemplateModel MapToModel( MarkerDefinitionEntity entity )
		{
			return new MarkerDefinitionEvaluationTemplateModel
			{
				Description = entity.Description,
				MarkerDefinitionType = entity.MarkerDefinitionType.MapByName<MarkerDefinitionType>(),
				Name = entity.Name
			};
		}

		public static MarkerDefinitionEntity MapToEntity( MarkerDefinitionEvaluationTemplateModel model )
		{
			return new MarkerDefinitionEntity
			{
				Description = model.Description,
				MarkerDefinitionType = model.MarkerDefinitionType.MapByName<MarkerDefinitionEntityType>(),
				Name = model.Name
			};
		}
	}
}
