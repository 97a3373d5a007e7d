/*
 * Converts a properties export template between model and entity. The template adds no fields of
 * its own, so each direction creates an empty object and lets EvaluationExportBaseTemplateMapper
 * fill it.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportPropertiesTemplateMapper
	{
		public static EvaluationExportPropertiesTemplateModel MapToModel(EvaluationExportPropertiesEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// It goes straight to the base mapper because this type derives from
			// EvaluationExportBaseTemplateModel, which has no image or table settings.
			var model = new EvaluationExportPropertiesTemplateModel();

			EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportPropertiesEntity MapToEntity(EvaluationExportPropertiesTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			var entity = new EvaluationExportPropertiesEntity();

			EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
