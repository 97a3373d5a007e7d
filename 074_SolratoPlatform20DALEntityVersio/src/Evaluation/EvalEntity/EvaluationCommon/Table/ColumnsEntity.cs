using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Sort Order Entity. Handles the sort order information
    /// </summary>
    public class SortOrderEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether inverted.
        /// </summary>
        /// <value>The boolean value of inverted</value>
        public bool Inverted { get; set; }

        /// <summary>
        /// Gets or sets source.
        /// </summary>
        /// <value>The curve source.</value>
        public CurveSourceEntity Source { get; set; }
    }

    /// <summary>
    /// Columns Entity. Handles columns information
    /// </summary>
    public class ColumnsEntity
    {
        /// <summary>
        /// Gets or sets columns.
        /// </summary>
        /// <value>The column list.</value>
        public List<CurveSourceEntity> Columns { get; set; }

        /// <summary>
        /// Gets or sets sortOrder.
        /// </summary>
        /// <value>The source order list.</value>
        public List<SortOrderEntity> SortOrder { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnsEntity" /> class.
        /// </summary>
        public ColumnsEntity()
        {
            // Both lists start empty so a new table has no columns and no sorting, and callers can
            // add to them without a null check.
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
    }
}
