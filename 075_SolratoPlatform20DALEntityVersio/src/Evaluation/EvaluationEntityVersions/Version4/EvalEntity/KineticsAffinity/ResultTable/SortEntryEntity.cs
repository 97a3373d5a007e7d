namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// An entry in a sort order specification describes the column to sort by in a sort sequence and tells
    /// whether to sort ascending or descending.
    /// </summary>
    public class SortEntryEntity
    {
        /// <summary>
        /// Refers to a result column. Descending false means the sort is ascending.
        /// </summary>
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
