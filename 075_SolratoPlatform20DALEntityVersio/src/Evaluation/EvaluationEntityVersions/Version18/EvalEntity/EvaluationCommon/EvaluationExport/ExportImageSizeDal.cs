/*
 * Export image sizes ordered Small to Large, numbered 0 to 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small,
        Medium,
        Large
    }
}
