/*
 * Names where export places images: one row, several rows, or a table column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow,
        MultipleRows,
        TableColumn,
    }
}
