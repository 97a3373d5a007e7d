/*
 * Builds short, readable identifier strings for curves from their origin: run number, flow
 * channel, flow cell display name, a " corr" marker for corrected sensorgrams and the cycle
 * number. Each public method takes a curve model. If the model holds several curves, it formats
 * each inner curve with the same public method and joins the results with ";". That makes nested
 * multiple-curve models recurse. Otherwise the private overload formats the model's CurveOrigin.
 * Numbers are formatted with the current culture. The variants differ only in separators, labels,
 * field order and when the run number is shown.
 */
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Linq;
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public static class CurveIdentifierStringProvider
    {
        /// <summary>
        /// Comma-separated form. For example, a curve that is not from a single run, with run 3,
        /// channel 2, a corrected sensorgram and cycle 5, gives "Run 3, Ch 2, Fc &lt;flow cell
        /// name&gt; corr, Cycle 5".
        /// </summary>
        public static string CurveInfo(ICurveModel curveModel)
        {
            var multipleCurveModel = curveModel as IMultipleCurveModel;
            if (multipleCurveModel != null)
            {
                return Join(multipleCurveModel, CurveInfo);
            }

            return CurveInfo(curveModel.CurveOrigin);
        }

        private static string CurveInfo(CurveOrigin curveOrigin)
        {
            var result = new StringBuilder();
            // The run number is only informative when the origin spans several runs, so single-run
            // curves leave it out.
            if (!curveOrigin.IsSingleRun)
            {
                result.AppendFormat(CultureInfo.CurrentCulture, "Run {0}, ", curveOrigin.RunNumber);
            }
            result.AppendFormat(CultureInfo.CurrentCulture, "Ch {0}, Fc {1}", curveOrigin.FlowChannel, curveOrigin.FlowCell.ToDisplayName());
            if (curveOrigin.SensorgramType == SensorgramType.Corr)
            {
                result.Append(" corr");
            }
            result.AppendFormat(CultureInfo.CurrentCulture, ", Cycle {0}", curveOrigin.CycleNumber);
            return result.ToString();
        }

        /// <summary>
        /// Unlike CurveInfo, this variant always shows the run number, even for single-run curves.
        /// </summary>
        public static string SemicolonCurveInfo(ICurveModel curveModel)
        {
            var multipleCurveModel = curveModel as IMultipleCurveModel;
            if (multipleCurveModel != null)
            {
                return Join(multipleCurveModel, SemicolonCurveInfo);
            }

            return SemicolonCurveInfo(curveModel.CurveOrigin, true);
        }

        /// <summary>
        /// The CurveOrigin overload is public and also always includes the run number.
        /// </summary>
        public static string SemicolonCurveInfo(CurveOrigin curveOrigin)
        {
            return SemicolonCurveInfo(curveOrigin, true);
        }

        /// <summary>
        /// The run number appears only for multi-run origins, like CurveInfo, but with semicolon
        /// separators and "Cy" for the cycle.
        /// </summary>
        public static string SemicolonCurveInfoOmitRunNumberForSingleRun(ICurveModel curveModel)
        {
            var multipleCurveModel = curveModel as IMultipleCurveModel;
            if (multipleCurveModel != null)
            {
                return Join(multipleCurveModel, SemicolonCurveInfoOmitRunNumberForSingleRun);
            }
            return SemicolonCurveInfo(curveModel.CurveOrigin, false);
        }

        /// <summary>
        /// When alwaysAppendRunNumber is true, the run is printed regardless of IsSingleRun. The
        /// inner parts use "; " separators, so in a joined multiple-curve string the curves
        /// themselves are also separated by ";" and cannot be told apart by separator alone.
        /// </summary>
        private static string SemicolonCurveInfo(CurveOrigin curveOrigin, bool alwaysAppendRunNumber)
        {
            var result = new StringBuilder();
            if (alwaysAppendRunNumber || !curveOrigin.IsSingleRun)
            {
                result.AppendFormat(CultureInfo.CurrentCulture, "Run {0}; ", curveOrigin.RunNumber);
            }
            result.AppendFormat(CultureInfo.CurrentCulture, "Ch {0}; Fc {1}", curveOrigin.FlowChannel, curveOrigin.FlowCell.ToDisplayName());
            if (curveOrigin.SensorgramType == SensorgramType.Corr)
            {
                result.Append(" corr");
            }
            result.AppendFormat(CultureInfo.CurrentCulture, "; Cy {0}", curveOrigin.CycleNumber);
            return result.ToString();
        }

        public static string CurveName(ICurveModel curveModel)
        {
            var multipleCurveModel = curveModel as IMultipleCurveModel;
            if (multipleCurveModel != null)
            {
                return Join(multipleCurveModel, CurveName);
            }

            return CurveName(curveModel.CurveOrigin);
        }

        /// <summary>
        /// Names only the channel, the flow cell and the corr marker. Run and cycle are left out,
        /// so curves from different cycles get the same name.
        /// </summary>
        private static string CurveName(CurveOrigin curveOrigin)
        {
            var result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, "Sensorgram Ch={0} Fc={1}", curveOrigin.FlowChannel, curveOrigin.FlowCell.ToDisplayName());
            if (curveOrigin.SensorgramType == SensorgramType.Corr)
            {
                result.Append(" corr");
            }
            return result.ToString();
        }

        public static string CycleAndCurveName(ICurveModel curveModel)
        {
            var multipleCurveModel = curveModel as IMultipleCurveModel;
            if (multipleCurveModel != null)
            {
                return Join(multipleCurveModel, CycleAndCurveName);
            }

            return CycleAndCurveName(curveModel.CurveOrigin);
        }

        /// <summary>
        /// Same as CurveName, with the cycle (and the run, for multi-run origins) placed before the
        /// channel. For example, a single-run origin gives "Sensorgram Cycle=5 Ch=2 Fc=&lt;flow
        /// cell name&gt;".
        /// </summary>
        private static string CycleAndCurveName(CurveOrigin curveOrigin)
        {
            var result = new StringBuilder();
            result.Append("Sensorgram ");
            if (!curveOrigin.IsSingleRun)
            {
                result.AppendFormat(CultureInfo.CurrentCulture, "Run={0} ", curveOrigin.RunNumber);
            }
            result.AppendFormat(CultureInfo.CurrentCulture, "Cycle={0} Ch={1} Fc={2}", curveOrigin.CycleNumber, curveOrigin.FlowChannel, curveOrigin.FlowCell.ToDisplayName());
            if (curveOrigin.SensorgramType == SensorgramType.Corr)
            {
                result.Append(" corr");
            }
            return result.ToString();
        }

        /// <summary>
        /// The provider is a public ICurveModel overload, so any inner curve that is itself a
        /// multiple-curve model is expanded recursively. An empty MultipleCurves yields an empty
        /// string.
        /// </summary>
        private static string Join(IMultipleCurveModel multipleCurveModel, Func<ICurveModel, string> provider)
        {
            return string.Join(";", multipleCurveModel.MultipleCurves.Select(provider));
        }
    }
}
