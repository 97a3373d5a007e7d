/*
 * Export image sizes: Small 0, Medium 1, Large 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }
}
