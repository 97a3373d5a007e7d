/*
 * Turns a stored export entity into its matching model by checking its runtime type against each
 * supported entity type in turn. A null entity throws ArgumentNullException, and a type that none
 * of the checks match throws ArgumentException. The first match wins, so the order of the checks
 * matters only if one entity type derives from another.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public static class EvaluationExportItemMapper
	{
		public static EvaluationExportBaseModel MapToModel(EvaluationExportBaseEntity entity)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));

			if (entity is EvaluationExportAuditTrailEntity auditTrail) return new EvaluationExportAuditTrailModel(auditTrail);
			if (entity is EvaluationExportPropertiesEntity properties) return new EvaluationExportPropertiesModel(properties);

			if (entity is EvaluationExportReportPointTableEntity reportPointTable)
				return new EvaluationExportReportPointTableModel(reportPointTable);
			if (entity is EvaluationExportSolventCorrectionEntity solventCorrection)
				return new EvaluationExportSolventCorrectionModel(solventCorrection);
			if (entity is EvaluationExportSensorgramEntity sensorgram) return new EvaluationExportSensorgramModel(sensorgram);
			if (entity is EvaluationExportPlotEntity plot) return new EvaluationExportPlotModel(plot);
			if (entity is EvaluationExportKineticsAffinityEntity { } kineticsAffinity)
				return new EvaluationExportKineticsAffinityModel(kineticsAffinity);
			if (entity is EvaluationExportConcentrationEntity { } concentration)
				return new EvaluationExportConcentrationModel(concentration);
			if (entity is EvaluationExportEpitopeBinningEntity { } epitopeBinning)
				return new EvaluationExportEpitopeBinningModel(epitopeBinning);

			throw new ArgumentException("Entity not supported.", nameof(entity));
		}
	}
}
