/*
 * Wraps an audit-trail export entity in the shared export base model and supplies its display name
 * and a default entity. Unlike the concentration and epitope binning export models, it derives
 * from EvaluationExportBaseModel directly and takes no item id.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public class EvaluationExportAuditTrailModel : EvaluationExportBaseModel
    {
        public EvaluationExportAuditTrailModel(EvaluationExportAuditTrailEntity entity) : base(entity)
        {
        }

        public const string ExportItemName = "Audit trail";

        public static EvaluationExportAuditTrailEntity CreateDefaultEntity()
        {
            var entity = new EvaluationExportAuditTrailEntity();
            AssignDefaults(entity, Guid.Empty);
            return entity;
        }
    }
}
