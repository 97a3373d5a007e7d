/*
 * Holds the list of export items, typed by the abstract base; the list starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportEntity
    {
        public List<EvaluationExportBaseEntity>ExportItems { get; set; }

    }
}
