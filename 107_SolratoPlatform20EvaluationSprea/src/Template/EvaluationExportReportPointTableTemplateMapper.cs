/*
 * Converts a report point table export template between model and entity. The type declares no
 * fields of its own, so each direction creates a new object and fills it through
 * EvaluationExportBaseTemplateMapper alone.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportReportPointTableTemplateMapper
	{
		public static EvaluationExportReportPointTableTemplateModel MapToModel(EvaluationExportReportPointTableEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// Only the base template mapper applies here, because this model derives directly from
			// EvaluationExportBaseTemplateModel.
			var model = new EvaluationExportReportPointTableTemplateModel();

			EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportReportPointTableEntity MapToEntity(EvaluationExportReportPointTableTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			var entity = new EvaluationExportReportPointTableEntity();

			EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
