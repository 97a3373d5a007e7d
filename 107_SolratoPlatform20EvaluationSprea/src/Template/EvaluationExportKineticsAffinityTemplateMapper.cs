/*
 * Converts a kinetics/affinity export template between its model and entity forms. Each direction
 * builds a new object holding the three affinity fields. It then passes that object to
 * EvaluationExportEvaluationItemBaseTemplateMapper, which fills the inherited image, table and
 * base template settings. The input is only read.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportKineticsAffinityTemplateMapper
	{
		public static EvaluationExportKineticsAffinityTemplateModel MapToModel(EvaluationExportKineticsAffinityEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// Purpose is the only field here whose model and DAL enum types differ, so it is
			// converted with EnumConverter.MapByNameFast. The two boolean flags are copied as they
			// are.
			var model = new EvaluationExportKineticsAffinityTemplateModel
			{
				IncludeOnOffRateMap = entity.IncludeOnOffRateMap,
				Purpose = EnumConverter.MapByNameFast<Evaluation.KineticsAffinityBusiness.Settings.KineticsAffinityPurpose>(entity.Purpose),
				IncludeRejectedSeries = entity.IncludeRejectedSeries
			};

			// This must run before the return, or the model would hold only the three affinity
			// fields.
			EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportKineticsAffinityEntity MapToEntity(EvaluationExportKineticsAffinityTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			var entity = new EvaluationExportKineticsAffinityEntity
			{
				IncludeOnOffRateMap = model.IncludeOnOffRateMap,
				Purpose = EnumConverter.MapByNameFast<KineticsAffinityPurposeDal>(model.Purpose),
				IncludeRejectedSeries = model.IncludeRejectedSeries
			};

			// This fills the inherited fields on the new entity. KineticsAffinityPurposeDal above
			// is the DAL-side counterpart of the model's Purpose.
			EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
