/*
 * Plot export item that adds only a flag for including adjustments to the shared options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeAdjustments { get; set; }
        public EvaluationExportPlotEntity()
        {
        }
    }
}
