/*
 * Export image layouts: OneRow 0, MultipleRows 1, TableColumn 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow,
        MultipleRows,
        TableColumn
    }
}
