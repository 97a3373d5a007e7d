/*
 * Chooses a small, medium or large size for exported images.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImageSizeDal
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }
}
