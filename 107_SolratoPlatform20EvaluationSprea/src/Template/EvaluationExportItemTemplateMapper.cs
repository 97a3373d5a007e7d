/*
 * Routes a template model or entity to the mapper for its concrete export item type, so callers
 * can convert a whole list of mixed items through one entry point. Each direction tests the
 * argument against nine known types in a fixed order and returns whatever the matching concrete
 * mapper builds. Both directions return a newly built object and leave the argument unchanged. A
 * null argument throws ArgumentNullException, and a type with no branch throws ArgumentException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	public static class EvaluationExportItemTemplateMapper
	{
		/// <summary>
		/// The declared return type is the base model, but the runtime type follows the entity. For
		/// example, an EvaluationExportPlotEntity comes back as an
		/// EvaluationExportPlotTemplateModel.
		/// </summary>
		public static EvaluationExportBaseTemplateModel MapToModel(EvaluationExportBaseEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// Each step tries one as-cast and returns on the first non-null result. If an entity
			// were an instance of more than one listed type, the earlier check would decide which
			// mapper runs.
			var auditTrailEntity = entity as EvaluationExportAuditTrailEntity;
			if (auditTrailEntity != null)
			{
				return EvaluationExportAuditTrailTemplateMapper.MapToModel(auditTrailEntity);
			}

			var propertiesEntity = entity as EvaluationExportPropertiesEntity;
			if (propertiesEntity != null)
			{
				return EvaluationExportPropertiesTemplateMapper.MapToModel(propertiesEntity);
			}

			var reportPointTableEntity = entity as EvaluationExportReportPointTableEntity;
			if (reportPointTableEntity != null)
			{
				return EvaluationExportReportPointTableTemplateMapper.MapToModel(reportPointTableEntity);
			}

			var solventCorrectionEntity = entity as EvaluationExportSolventCorrectionEntity;
			if (solventCorrectionEntity != null)
			{
				return EvaluationExportSolventCorrectionTemplateMapper.MapToModel(solventCorrectionEntity);
			}

			var sensorgramEntity = entity as EvaluationExportSensorgramEntity;
			if (sensorgramEntity != null)
			{
				return EvaluationExportSensorgramTemplateMapper.MapToModel(sensorgramEntity);
			}

			var plotEntity = entity as EvaluationExportPlotEntity;
			if (plotEntity != null)
			{
				return EvaluationExportPlotTemplateMapper.MapToModel(plotEntity);
			}

			var affinityEntity = entity as EvaluationExportKineticsAffinityEntity;
			if (affinityEntity != null)
			{
				return EvaluationExportKineticsAffinityTemplateMapper.MapToModel(affinityEntity);
			}

			var concentrationEntity = entity as EvaluationExportConcentrationEntity;
			if (concentrationEntity != null)
			{
				return EvaluationExportConcentrationTemplateMapper.MapToModel(concentrationEntity);
			}

			var epitopeBinningEntity = entity as EvaluationExportEpitopeBinningEntity;
			if (epitopeBinningEntity != null)
			{
				return EvaluationExportEpitopeBinningTemplateMapper.MapToModel(epitopeBinningEntity);
			}

			// This is reached when entity is not null but matched none of the nine casts above,
			// for example an export entity subtype with no branch here. The exception names the
			// entity parameter.
			throw new ArgumentException("Entity not supported.", "entity");
		}

		/// <summary>
		/// This mirrors MapToModel: the runtime type of model chooses the concrete mapper, and that
		/// mapper returns a new entity.
		/// </summary>
		public static EvaluationExportBaseEntity MapToEntity(EvaluationExportBaseTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			// The branches run in the same order as in MapToModel, so a model and its entity are
			// resolved by matching branches.
			var auditTrailModel = model as EvaluationExportAuditTrailTemplateModel;
			if (auditTrailModel != null)
			{
				return EvaluationExportAuditTrailTemplateMapper.MapToEntity(auditTrailModel);
			}

			var propertiesModel = model as EvaluationExportPropertiesTemplateModel;
			if (propertiesModel != null)
			{
				return EvaluationExportPropertiesTemplateMapper.MapToEntity(propertiesModel);
			}

			var reportPointTableModel = model as EvaluationExportReportPointTableTemplateModel;
			if (reportPointTableModel != null)
			{
				return EvaluationExportReportPointTableTemplateMapper.MapToEntity(reportPointTableModel);
			}

			var solventCorrectionModel = model as EvaluationExportSolventCorrectionTemplateModel;
			if (solventCorrectionModel != null)
			{
				return EvaluationExportSolventCorrectionTemplateMapper.MapToEntity(solventCorrectionModel);
			}

			var sensorgramModel = model as EvaluationExportSensorgramTemplateModel;
			if (sensorgramModel != null)
			{
				return EvaluationExportSensorgramTemplateMapper.MapToEntity(sensorgramModel);
			}

			var plotModel = model as EvaluationExportPlotTemplateModel;
			if (plotModel != null)
			{
				return EvaluationExportPlotTemplateMapper.MapToEntity(plotModel);
			}

			var affinityModel = model as EvaluationExportKineticsAffinityTemplateModel;
			if (affinityModel != null)
			{
				return EvaluationExportKineticsAffinityTemplateMapper.MapToEntity(affinityModel);
			}

			var concentrationModel = model as EvaluationExportConcentrationTemplateModel;
			if (concentrationModel != null)
			{
				return EvaluationExportConcentrationTemplateMapper.MapToEntity(concentrationModel);
			}

			var epitopeBinningModel = model as EvaluationExportEpitopeBinningTemplateModel;
			if (epitopeBinningModel != null)
			{
				return EvaluationExportEpitopeBinningTemplateMapper.MapToEntity(epitopeBinningModel);
			}

			// This is reached for a non-null model of a type with no branch above, and the
			// exception names the model parameter.
			throw new ArgumentException("Model not supported.", "model");
		}
	}
}
