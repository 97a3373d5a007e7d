/*
 * A result-table column whose kind is one of the quality column types stored in ColumnType.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        #region Properties

        public QualityColumnDal ColumnType { get; set; }

        #endregion
    }
}
