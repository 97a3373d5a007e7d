/*
 * An export item for a plot, adding whether adjustments are included.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeAdjustments { get; set; }
    }
}
