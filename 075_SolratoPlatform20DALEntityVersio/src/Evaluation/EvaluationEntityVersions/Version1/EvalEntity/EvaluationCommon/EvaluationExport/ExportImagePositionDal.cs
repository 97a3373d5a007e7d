/*
 * Export image layouts coded 0 to 2, with OneRow as the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow = 0,
        MultipleRows = 1,
        TableColumn=2
    }
}
