/*
 * Export image sizes ordered small to large, values 0 to 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small,
        Medium,
        Large
    }
}
