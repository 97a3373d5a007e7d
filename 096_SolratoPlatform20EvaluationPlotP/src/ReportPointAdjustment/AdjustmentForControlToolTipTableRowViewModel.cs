/*
 * Holds one read-only row of the adjustment-for-control tooltip table: channel, sensorgram, flow
 * cell, ligand, selected report point, and the positive and negative control choices with their
 * fits. The constructor sets every value once. It also turns the two FitType arguments into
 * display text through AdjustmentForControlFitType.AsString, so the view binds to strings rather
 * than to the enum.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment
{
    public class AdjustmentForControlToolTipTableRowViewModel : PropertyChangedNotifier
    {
        public short Channel { get; }
        public string Sensorgram { get; }
        public string SelectedReportPoint { get; }
        public string FlowCell { get; }
        public string Ligand { get; }
        public ListItemControlType SelectedPositiveControl { get; }
        public string SelectedPositiveFit { get; }
        public ListItemControlType SelectedNegativeControl { get; }
        public string SelectedNegativeFit { get; }

        /// <summary>
        /// The parameter order differs from the property order: selectedReportPoint comes after
        /// ligand. Callers must pass flow cell and ligand before the report point.
        /// </summary>
        public AdjustmentForControlToolTipTableRowViewModel(short channel, string sensorgram, string flowCell,
                                                            string ligand, string selectedReportPoint, ListItemControlType selectedPositiveControl, FitType selectedPositiveFit,
                                                            ListItemControlType selectedNegativeControl,
                                                            FitType selectedNegativeFit)
        {
            Channel = channel;
            Sensorgram = sensorgram;
            FlowCell = flowCell;
            Ligand = ligand;
            SelectedReportPoint = selectedReportPoint;
            SelectedPositiveControl = selectedPositiveControl;
            // The fit is converted to text here. The property is get-only, so the row keeps the
            // text and not the FitType value.
            SelectedPositiveFit = AdjustmentForControlFitType.AsString(selectedPositiveFit);
            SelectedNegativeControl = selectedNegativeControl;
            SelectedNegativeFit = AdjustmentForControlFitType.AsString(selectedNegativeFit);
        }

    }
}
