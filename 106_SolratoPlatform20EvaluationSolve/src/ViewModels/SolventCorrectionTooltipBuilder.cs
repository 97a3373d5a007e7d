/*
 * Builds the tooltip text for solvent correction plots. Each public method gathers label/value
 * pairs and joins them into one line per pair. Curve tooltips show run number, channel and flow
 * cell only when the matching visibility flag is set, and always end with the cycle number. Data
 * point tooltips add the report point name after the cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public static class SolventCorrectionTooltipBuilder
    {
        #region Public methods

        /// <summary>
        /// Gives a single line of the form "Rp. \t" followed by the name.
        /// </summary>
        public static string ReportPointToolTip(string reportPointName)
        {
            return Multiline(new List<Tuple<string, string>> { ReportPoint(reportPointName) });
        }

        public static string SensorgramCurveToolTip(SolventCorrectionCurve curve, ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            return Multiline(ToolTip(curve, visibilityCallback));
        }

        /// <summary>
        /// Produces the same text as SensorgramCurveToolTip for the same curve and flags.
        /// </summary>
        public static string FittedCurveToolTip(SolventCorrectionCurve curve, ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            return Multiline(ToolTip(curve, visibilityCallback));
        }

        public static string SolventCorrectionDataPointToolTip(
            SolventCorrectionCurve curve,
            SolventCorrectionDataPoint point, 
            ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            var tooltip = ToolTip(curve, visibilityCallback);
            // The report point is appended last, so it follows the cycle line; this works because
            // ToolTip returns a new list each call.
            tooltip.Add(ReportPoint(point.ReportPointKey.Name));
            return Multiline(tooltip);
        }

        #endregion

        #region Creator methods

        /// <summary>
        /// The order is fixed as run, channel, flow cell, cycle. For example, with only
        /// ChannelVisibility true, the result is Channel and then Cycle. With no flags set, only
        /// Cycle remains.
        /// </summary>
        private static List<Tuple<string, string>> ToolTip(SolventCorrectionCurve curve, ISolventCorrectionVisibilityCallback visibilityCallback)
        {
            var tooltip = new List<Tuple<string, string>>();

            if (visibilityCallback.RunVisibility)
            {
                tooltip.Add(Run(curve));
            }

            if (visibilityCallback.ChannelVisibility)
            {
                tooltip.Add(Channel(curve));
            }

            if (visibilityCallback.FlowCellVisibility)
            {
                tooltip.Add(FlowCell(curve));
            }

            tooltip.Add(Cycle(curve));
            return tooltip;
        }

        private static Tuple<string, string> Cycle(SolventCorrectionCurve curve)
        {
            // The number is formatted with the current culture, so its digits follow the user's
            // locale.
            return new Tuple<string, string>("Cycle", curve.CycleNumber.ToString(CultureInfo.CurrentCulture));
        }

        private static Tuple<string, string> Channel(SolventCorrectionCurve curve)
        {
            return new Tuple<string, string>("Channel", curve.Channel.ToString(CultureInfo.CurrentCulture));
        }

        private static Tuple<string, string> FlowCell(SolventCorrectionCurve curve)
        {
            return new Tuple<string, string>("Flow cell", curve.FlowCell.ToDisplayName());
        }

        private static Tuple<string, string> Run(SolventCorrectionCurve curve)
        {
            return new Tuple<string, string>("Run no.", curve.RunNumber.ToString(CultureInfo.CurrentCulture));
        }

        private static Tuple<string, string> ReportPoint(string reportPointName)
        {
            return new Tuple<string, string>("Rp.", reportPointName);
        }

        #endregion

        #region Support methods

        private static string Multiline(IEnumerable<Tuple<string, string>> lines)
        {
            // For example, ("Cycle", "3") becomes "Cycle \t3". Lines are joined with
            // Environment.NewLine and no trailing newline, and an empty list gives an empty
            // string.
            return string.Join(Environment.NewLine, lines.Select(e => e.Item1 + " \t" + e.Item2));
        }

        #endregion
    }
}
