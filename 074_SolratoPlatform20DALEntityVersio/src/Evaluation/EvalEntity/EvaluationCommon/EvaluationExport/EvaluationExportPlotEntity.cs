/*
 * Plot export item that adds a flag for including adjustments.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeAdjustments { get; set; }
    }
}
