/*
 * Export entity for the report point table; it adds no members to its base.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportReportPointTableEntity : EvaluationExportBaseEntity
    {
    }
}
