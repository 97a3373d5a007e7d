/*
 * Wraps a BulkLine as a vertical line for a chart. The constructor copies its run, channel, flow
 * cell and value, and builds a tab-separated tooltip once. Visibility combines a flag set by code
 * with a user-hidden flag, and the line counts toward auto-scaling only while it is visible. Mouse
 * dragging is turned off.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    internal class BulkLineViewModel : PropertyChangedNotifier, IChartBoundary
    {
        /// <summary>
        /// Static, so every bulk line shares one brush and draws in the same chart color.
        /// </summary>
        private static readonly Brush BulkLineColor = ChartColors.GetBrushFromColor(ChartColor.Color7);

        public Guid RunId { get; private set; }

        public int Channel { get; private set; }

        public FlowCellType FlowCell { get; private set; }

        public Brush Color => BulkLineColor;
        /// <summary>
        /// Set only in the constructor, to false, so the line is drawn vertically at Position.
        /// </summary>
        public bool Horizontal { get; }
        public string Tooltip { get; private set; }
        public bool IsMouseDragEnabled => false;
        /// <summary>
        /// Follows Visible, so a line that is not shown does not stretch the chart's auto-scaled
        /// range.
        /// </summary>
        public bool AffectsAutoScale => Visible;
        public ChartCurveShape Shape => ChartCurveShape.Line;
        public double ScreenPosition { get; set; }

        private double _position;

        public double Position
        {
            get { return _position; }
            set { SetAndRaise(value, () => Position, ref _position); }
        }

        private bool _visible;
        private bool _hiddenByUser;

        public bool Visible
        {
            // Shown only when both flags agree: with _visible true and _hiddenByUser true, the
            // result is false.
            get { return _visible && !_hiddenByUser; }
            // Writes only _visible, so reading Visible back can still give false while the user
            // has hidden the line.
            set { SetAndRaise(value, () => Visible, ref _visible); }
        }

        public void PositionUpdated()
        {
        }

        public double DummyPositionForUpdate { get; set; }

        public bool HiddenByUser
        {
            private get { return _hiddenByUser; }
            set
            {
                SetAndRaise(value, () => HiddenByUser, ref _hiddenByUser);
                // Visible is derived from _hiddenByUser, so a change notification for it is raised
                // as well; otherwise bindings would keep showing the old visibility.
                RaisePropertyChanged(() => Visible);
            }
        }

        public BulkLineViewModel(BulkLine bulkLine, ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            RunId = bulkLine.RunId;
            Channel = bulkLine.Channel;
            FlowCell = bulkLine.FlowCell;
            Horizontal = false;
            Position = bulkLine.Value;
            // The tooltip is built once here, so later changes to the callback's channel or flow
            // cell visibility do not change this line's text.
            Tooltip = GetBulkLineToolTip(bulkLine, visibilityCallback);
        }

        private static string GetBulkLineToolTip(BulkLine line, ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            // A Position of 0 labels the line "Min"; any other value labels it "Max".
            string text = (line.Position == 0) ? "Min \t" : "Max \t";
            // Math.Round with no mode rounds half to even, so 12.5 shows as 12 and 13.5 as 14.
            text += "" + Math.Round(line.Value) + Environment.NewLine;
            if (visibilityCallback.ChannelVisibility)
                text += "Channel \t" + line.Channel + Environment.NewLine;
            if (visibilityCallback.FlowCellVisibility)
                text += "Flow cell \t" + line.FlowCell.ToDisplayName() + Environment.NewLine;
            text += "Cycle \t" + line.Cycle + Environment.NewLine +
                    "Solution \t" + line.Solution;
            // If any cycle and solution pairs fall outside the range, a blank line and a table
            // with one tab-separated row per pair are appended.
            if (line.OutsideRange.Any())
            {
                text += Environment.NewLine + Environment.NewLine;
                text += ("Outside solvent correction range") + Environment.NewLine;
                text += "Cycle\tSolution\t" + Environment.NewLine;
                foreach (OutsideRange or in line.OutsideRange)
                {
                    text += or.Cycle + "\t" + or.Solution + "\t" + Environment.NewLine;
                }
            }
            return text;
        }
    }
}
