namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// A table sort instance.
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class SortEntryEntity
    {
        /// <summary>
        /// The column this sort is applied to.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ResultColumnEntity Column { get; set; }

        /// <summary>
        /// The sorting direction of this sort.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Descending { get; set; }
    }
}
