/*
 * Export image sizes in ascending order, from Small 0 to Large 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small,
        Medium,
        Large
    }
}
