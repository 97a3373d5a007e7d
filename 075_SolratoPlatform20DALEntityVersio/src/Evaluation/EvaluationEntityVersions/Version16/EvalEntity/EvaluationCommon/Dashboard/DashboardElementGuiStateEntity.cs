namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard
{
    /// <summary>
    /// Model for dashboard element GUI state.
    /// </summary>
    public class DashboardElementGuiStateEntity
    {
        /// <summary>
        /// Gets or sets the unique identifier of the component.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// Gets or sets the column index.
        /// </summary>
        public int ColumnIndex { get; set; }
    }
}
