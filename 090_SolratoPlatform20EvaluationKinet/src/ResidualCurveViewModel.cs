/*
 * Wraps a curve's residual points for the sensorgram chart. The curve view model sets colour,
 * visibility and data, and builds its tooltip on demand as "Residual", a line break and the curve
 * description. PointData turns the points into the evenly sampled form the chart expects: the
 * first X as start timestamp, a sampling frequency from the spacing of the first two points, and
 * the Y values as samples.
 */
using System;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class ResidualCurveViewModel : DefaultCurveViewModel
    {
        public ICurveModel Curve { get; }

        public ResidualCurveViewModel(ICurveModel curve, ChartColor curveColor, Func<Point[]> xyValues, CurveTooltip curveTooltip)
            :base(true, () => "Residual\n" + curveTooltip.CreateCurveDescription(curve))
        {
            Curve = curve;
            Color = ChartColors.GetBrushFromColor(curveColor);
            Visible = true;
            Points = new PointData(xyValues);
        }
    }

    internal class PointData : ISampleData
    {
        public double SamplingFrequency { get; }
        public double FirstSampleTimestamp { get; }
        public double[] SamplesPoints { get; }

        public PointData(Func<Point[]> xyValues)
        {
            // The delegate is called once here, so points produced by later calls are not picked
            // up by this instance.
            Point[] data = xyValues();
            if (data.Length > 0)
            {
                FirstSampleTimestamp = data[0].X;
                // Only the first gap sets the frequency, so the points are treated as evenly
                // spaced; X values 0.0 and 0.5 give 1 / 0.5 = 2. A single point falls back to 1.
                SamplingFrequency = data.Length > 1 ? 1d / (data[1].X - data[0].X) : 1d;
                SamplesPoints = data.Select(p => p.Y).ToArray();
            }
            else
            {
                // With no points the timestamp stays 0, the frequency is 1 and the sample array is
                // empty.
                SamplingFrequency = 1d;
                SamplesPoints = new double[] { };
            }
        }
    }
}
