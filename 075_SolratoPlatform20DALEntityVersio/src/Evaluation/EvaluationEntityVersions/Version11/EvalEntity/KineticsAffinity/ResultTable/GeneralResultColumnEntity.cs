/*
 * A result-table column whose kind is one of the general column types stored in ColumnType; it
 * adds nothing else to the base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    #endregion

    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        #region Properties

        public GeneralColumnDal ColumnType { get; set; }

        #endregion
    }
}
