/*
 * Result table column selected by a machine learning column type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class MachineLearningResultColumnEntity : ResultColumnEntity
    {
        public MachineLearningColumnDal ColumnType { get; set; }
    }
}
