namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="SortEntryEntity"/> class.
    /// </summary>
    public class SortEntryEntity
    {
        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        public ResultColumnEntity Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether entries are to be sorted descending.
        /// </summary>
        /// <value><c>true</c> if entries are to be sorted descending; otherwise, <c>false</c>.</value>
        public bool Descending { get; set; }
    }
}
