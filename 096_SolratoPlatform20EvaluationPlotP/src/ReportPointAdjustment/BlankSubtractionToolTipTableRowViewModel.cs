/*
 * Holds one read-only row of the blank-subtraction tooltip table. It copies channel, sensorgram,
 * flow cell, ligand, the chosen blank and the subtraction type exactly as given, with no
 * conversion or checks.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment
{
    public class BlankSubtractionToolTipTableRowViewModel : PropertyChangedNotifier
    {
        public short Channel { get; }
        public string Sensorgram { get; }
        public string FlowCell { get; }
        public string Ligand { get; }
        public ListItemControlType SelectedBlank { get; }
        public BlankSubtractionType SelectedSubtractionType { get; }

        /// <summary>
        /// Unlike the control-row constructor, nothing is converted here. The subtraction type
        /// stays an enum for the view to format, and null strings pass straight through.
        /// </summary>
        public BlankSubtractionToolTipTableRowViewModel(short channel, string sensorgram, string flowCell, string ligand,
                                                        ListItemControlType selectedBlank, BlankSubtractionType selectedSubtractionType)
        {
            Channel = channel;
            Sensorgram = sensorgram;
            FlowCell = flowCell;
            Ligand = ligand;
            SelectedBlank = selectedBlank;
            SelectedSubtractionType = selectedSubtractionType;
        }
    }
}
