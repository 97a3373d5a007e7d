/*
 * Result table column identified by a general column type value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives


    #endregion

    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        public GeneralColumnDal ColumnType { get; set; }
    }
}
