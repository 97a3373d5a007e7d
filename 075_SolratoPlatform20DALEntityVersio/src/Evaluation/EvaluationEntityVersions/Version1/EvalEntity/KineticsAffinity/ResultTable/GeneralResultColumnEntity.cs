
/*
 * A result table column selected by one GeneralColumnDal value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        public GeneralColumnDal ColumnType { get; set; }
    }
}
