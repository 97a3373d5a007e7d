/*
 * Converts a plot export template between model and entity. Each direction creates a new object
 * with IncludeAdjustments set, then lets EvaluationExportEvaluationItemBaseTemplateMapper copy the
 * shared image, table and base fields onto it.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportPlotTemplateMapper
	{
		public static EvaluationExportPlotTemplateModel MapToModel(EvaluationExportPlotEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			var model = new EvaluationExportPlotTemplateModel
			{
				IncludeAdjustments = entity.IncludeAdjustments
			};

			// Without this call the returned model would carry only IncludeAdjustments, and every
			// inherited setting would keep its default.
			EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportPlotEntity MapToEntity(EvaluationExportPlotTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			var entity = new EvaluationExportPlotEntity
			{
				IncludeAdjustments = model.IncludeAdjustments
			};

			EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
