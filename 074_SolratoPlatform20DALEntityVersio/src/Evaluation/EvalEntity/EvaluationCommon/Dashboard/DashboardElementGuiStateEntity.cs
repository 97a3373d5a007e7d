namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard
{
    /// <summary>
    /// Dashboard Element Gui State Entity. Handles all of the guistate information
    /// </summary>
    public class DashboardElementGuiStateEntity
    {
        /// <summary>
        /// Gets or sets identifier.
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether isVisible.
        /// </summary>
        public bool IsVisible { get; set; }
        /// <summary>
        /// Gets or sets rowIndex.
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// Gets or sets columnIndex.
        /// </summary>
        public int ColumnIndex { get; set; }
    }
}
