/*
 * Export settings for a concentration item, adding a flag for including parameters to the shared
 * image and table options.
 */
using System;





namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeParameters { get; set; }
    }
}
