using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable
{
    /// <summary>
    /// View model for a row in the series parameter table.
    /// </summary>
    public class SeriesParameterTableRowViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// A row to display in the table.
        /// </summary>
        private readonly object[] _row;

        /// <summary>
        /// Gets the highlight state of this row.
        /// </summary>
        public bool Highlight { get; private set; }

        /// <summary>
        /// Gets the curve to which this row belongs.
        /// </summary>
        public ICurveModel Curve { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesParameterTableRowViewModel"/> class.
        /// </summary>
        /// <param name="row">Row displayed by this instance.</param>
        /// <param name="highlight">Flag that indicates whether this row should be highlighted.</param>
        internal SeriesParameterTableRowViewModel(object[] row, bool highlight)
            : this(row, highlight, null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesParameterTableRowViewModel"/> class.
        /// </summary>
        /// <param name="row">Row displayed by this instance.</param>
        /// <param name="highlight">Flag that indicates whether this row should be highlighted.</param>
        /// <param name="curve">The curve to which this row belongs.</param>
        internal SeriesParameterTableRowViewModel(object[] row, bool highlight, ICurveModel curve)
        {
            // The array is held as passed, not copied, so later changes to it show in the table.
            _row = row;
            Highlight = highlight;
            // Curve may be null for rows built with the two-argument constructor; the parent table
            // reads Curve.CurveKey when matching selection.
            Curve = curve;
        }

        /// <summary>
        /// Returns the value at the column's index; an index outside the row array throws.
        /// </summary>
        internal object GetValue(SeriesParameterTableColumnViewModel columnViewModel)
        {
            return _row[columnViewModel.Index];
        }
    }
}
