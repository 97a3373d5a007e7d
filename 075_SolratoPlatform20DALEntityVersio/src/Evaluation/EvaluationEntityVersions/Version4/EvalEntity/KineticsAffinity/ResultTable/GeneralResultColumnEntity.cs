namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Column definition for a result table column that has a general type.
    /// </summary>
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The enum value alone identifies the column.
        /// </summary>
        public GeneralColumnDal ColumnType { get; set; }
    }
}
