/*
 * Wraps an audit-trail export entity in the shared base model and builds its default entity. The
 * default uses Guid.Empty as its item id and gets only the base defaults, with no group or image
 * settings.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public class EvaluationExportAuditTrailModel : EvaluationExportBaseModel
	{
		public const string ExportItemName = "Audit trail";

		public EvaluationExportAuditTrailModel(EvaluationExportAuditTrailEntity entity)
			: base(entity)
		{
		}

		public static EvaluationExportAuditTrailEntity CreateDefaultEntity()
		{
			EvaluationExportAuditTrailEntity entity = new EvaluationExportAuditTrailEntity();
			AssignDefaults(entity, Guid.Empty);
			return entity;
		}
	}
}
