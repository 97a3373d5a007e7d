/*
 * Builds grey range markers for one kinetics curve from an affinity range definition. The method
 * takes injection windows from the curve's response injection and asks the range model for a time
 * in each window. It then locates a report point around that time on the curve's XY values and
 * yields a range with start, center and end points. Results are produced lazily, so nothing runs
 * until the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public static class AffinityRangeViewModel
    {
        public static IEnumerable<ICurveRange> CreateAffinityRanges(AffinityRangeModel affinityRange, KinCurveModel curveModel, bool blankSubtraction)
        {
            SolidColorBrush color = ChartColors.GetBrushFromColor(ChartColor.LightGrey);
            
            // For an analyte response injection, only sub-injection A, taken from all
            // sub-injections, is used. Other injection types use every sub-injection filtered for
            // analysis.
            IEnumerable<IInjectWindow> windows =
                curveModel.VariableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).InjectionType == InjectionDataModelType.Analyte
                    ? new List<IInjectWindow> { curveModel.VariableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).SubInjections(SubInjectionFilter.All).ElementAt(NamedSubInjectionType.A.ToSubInjection()) }
                    : curveModel.VariableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).SubInjections(SubInjectionFilter.ForAnalysis);

            foreach (IInjectWindow window in windows)
            {
                double? time = affinityRange.GetTime(window, curveModel.KinCurveAlignment.XAlignment);
                // A window for which the range model yields no time produces no range.
                if (!time.HasValue)
                {
                    continue;
                }

                // Chooses blank-subtracted or unsubtracted values according to the flag. This is
                // evaluated again for each window, so the unsubtracted values are created once per
                // window with a time.
                var xyValues = blankSubtraction ? curveModel.XyValues : curveModel.CreateXyValuesNoBlankSubtraction();

                // The time is narrowed to float for the lookup, and the window width comes from
                // the range model. A null location means no range is drawn for this window.
                ReportPointLocation reportPointLocation = xyValues.CalculateReportPointLocation((float)time.Value, affinityRange.Window);
                if (reportPointLocation == null)
                {
                    continue;
                }

                // Every range shares the one light-grey brush created at the start of the call.
                yield return new AffinityRange
                {
                    Color = color,
                    StartPoint = new Point(reportPointLocation.LeftPoint.X, reportPointLocation.LeftPoint.Y),
                    CenterPoint = new Point(reportPointLocation.CenterPoint.X, reportPointLocation.CenterPoint.Y),
                    EndPoint = new Point(reportPointLocation.RightPoint.X, reportPointLocation.RightPoint.Y)
                };
            }
        }

        /// <summary>
        /// Exposed only as ICurveRange; callers cannot construct or identify this type.
        /// </summary>
        private class AffinityRange : ICurveRange
        {
            public System.Windows.Media.Brush Color { get; set; }
            public Point StartPoint { get; set; }
            public Point CenterPoint { get; set; }
            public Point EndPoint { get; set; }
        }

    }
}
