/*
 * Export image layouts numbered implicitly from 0; OneRow is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow,
        MultipleRows,
        TableColumn
    }
}
