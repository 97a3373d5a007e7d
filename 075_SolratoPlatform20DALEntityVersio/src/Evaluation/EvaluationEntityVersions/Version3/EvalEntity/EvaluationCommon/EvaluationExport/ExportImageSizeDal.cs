/*
 * Three export image sizes ordered Small 0, Medium 1, Large 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small,
        Medium,
        Large
    }
}
