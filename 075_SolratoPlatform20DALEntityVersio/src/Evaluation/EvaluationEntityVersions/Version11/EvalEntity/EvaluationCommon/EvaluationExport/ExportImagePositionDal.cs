/*
 * Chooses where exported images go: in one row, in several rows or in a table column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow = 0,
        MultipleRows = 1,
        TableColumn = 2
    }
}
