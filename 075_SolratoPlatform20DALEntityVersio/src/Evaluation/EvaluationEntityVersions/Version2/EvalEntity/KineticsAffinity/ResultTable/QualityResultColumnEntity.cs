/*
 * Result table column that shows a quality value chosen by ColumnType.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        public QualityColumnDal ColumnType { get; set; }
    }
}
