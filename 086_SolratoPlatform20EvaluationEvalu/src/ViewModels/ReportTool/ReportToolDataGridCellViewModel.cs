/*
 * Data grid cell for the report tool that adds an acceptance state to the default cell with its
 * value and lockable flag.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    internal class ReportToolDataGridCellViewModel : DefaultDataGridCellViewModel
    {
        public ReportToolDataGridCellViewModel(IMappedValueContainer value, AcceptanceState acceptanceState, bool showAsLockable) : base(value, showAsLockable)
        {
            AcceptanceState = acceptanceState;
        }

        public AcceptanceState AcceptanceState { get; }
    }
}
