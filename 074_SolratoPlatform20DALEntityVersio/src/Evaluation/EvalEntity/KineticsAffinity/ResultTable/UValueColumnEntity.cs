/*
 * Result table column for the U-values of the named fitting model.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class UValueColumnEntity : ResultColumnEntity
    {
        public string ModelName { get; set; }
    }
}
