/*
 * Converts a sensorgram export template between model and entity. The sensorgram type adds nothing
 * to the shared item settings, so each direction creates a new object and leaves all copying to
 * EvaluationExportEvaluationItemBaseTemplateMapper.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportSensorgramTemplateMapper
	{
		public static EvaluationExportSensorgramTemplateModel MapToModel(EvaluationExportSensorgramEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// The item base mapper is used rather than the plain base mapper, so image,
			// excluded-data and table column settings are carried over too.
			var model = new EvaluationExportSensorgramTemplateModel();

			EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportSensorgramEntity MapToEntity(EvaluationExportSensorgramTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			var entity = new EvaluationExportSensorgramEntity();

			EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
