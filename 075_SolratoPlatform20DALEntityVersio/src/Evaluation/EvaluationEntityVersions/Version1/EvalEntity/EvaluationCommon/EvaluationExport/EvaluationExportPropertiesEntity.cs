/*
 * An export item with no settings beyond the shared identifier and include flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPropertiesEntity : EvaluationExportBaseEntity
    {
    }
}
