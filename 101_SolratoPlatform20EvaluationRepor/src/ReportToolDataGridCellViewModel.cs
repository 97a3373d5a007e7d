using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    /// <summary>
    /// Enriched version of <see cref="DefaultDataGridCellViewModel"/>
    /// which can represent an <see cref="AcceptanceState"/>
    /// and hence can be used in evaluations
    /// </summary>
    internal class ReportToolDataGridCellViewModel : DefaultDataGridCellViewModel
    {
        /// <summary>
        /// Fixed at construction, so a changed acceptance state needs a new cell view model.
        /// </summary>
        public AcceptanceState AcceptanceState { get; }

        /// <summary>
        /// The value and lock display are handled by the base cell; this type only adds the
        /// acceptance state.
        /// </summary>
        public ReportToolDataGridCellViewModel(IMappedValueContainer value, AcceptanceState acceptanceState, bool showAsLockable) 
            : base(value, showAsLockable)
        {
            AcceptanceState = acceptanceState;
        }
    }
}
