/*
 * Result table column selected by a general column type value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        public GeneralColumnDal ColumnType { get; set; }
    }
}
