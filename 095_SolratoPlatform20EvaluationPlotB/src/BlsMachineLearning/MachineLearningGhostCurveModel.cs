/*
 * Simulates a ghost curve for a measured curve. The constructor takes the timing, flow and
 * concentration of analyte injection 0, and a response from two report points, and puts them into
 * a MachineLearningGhostCurveData. It then builds an expression text from that data and evaluates
 * it with CurveMath over the curve's x values, shifted so that injection start maps to 0.1. The
 * result is lifted by the baseline report-point mean and stored with the curve's original x
 * values. The static GetResponse and GetBaselineResponse reuse the same report-point lookup for
 * callers outside the class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.BelbeZo;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public class MachineLearningGhostCurveModel
    {
        public MachineLearningGhostCurveModel(ICurveModel curveModel, double ka, double kd)
        {
            var model = curveModel;
            // Besides the response, this call fixes which injection is simulated: its out values
            // are the constant analyte injection keys used for timing, flow and concentration
            // below.
            var response = GetResponse(curveModel,out var injection,out var injectionTypeAndIndexModel);
            var injectionStopTime = curveModel.Injections.InjectionStopTime(injection);
            // With no stop time there is no injection duration to simulate, so the model ends with
            // an empty XyValues instead of throwing.
            if (!injectionStopTime.HasValue)
            {
                XyValues = new XyValues();
                return;
            }
            var injectionStart = curveModel.Injections.InjectionStartTime(injection);
            var injectionTime = injectionStopTime.Value - injectionStart;

            // A missing flow rate leaves the flow at 0.
            var injectionFlow = 0.0;
            var flow = curveModel.Injections.GetInjectionModel(injectionTypeAndIndexModel).FlowRate;
            if (flow.HasValue)
            {
                injectionFlow = flow.Value;
            }

            // Without a unique concentration, the simulation falls back to 0.001.
            var concentration = 0.001;
            var uniqueConcentration = curveModel.Injections.GetInjectionModel(injectionTypeAndIndexModel).UniqueConcentration;
            if (uniqueConcentration.HasValue)
            {
                concentration = uniqueConcentration.Value;
            }

            // RMax is 1.5 times the absolute response, so a response of -40 gives 60. A missing
            // response gives 0.
            var request = new MachineLearningGhostCurveData
            {
                Concentration = concentration,
                Ka = ka,
                Kd = kd,
                RMax = response.HasValue ? Math.Abs(response.Value) * 1.5 : 0,
                InjectionTime = injectionTime,
                Flow = injectionFlow
            };
            // The curve's x values are shifted by the injection start plus 0.1. With a start of
            // 100, the point at x=100 becomes 0.1, and earlier points become negative. They are
            // converted to double for CurveMath.
            var yValues = Calculate(AlignedXValues(model.XyValues.XValues, -injectionStart).Select(Convert.ToDouble).ToArray(), request);
            var offset = 0.0;
            var baselineResponse = GetBaselineResponse(model);
            if (baselineResponse.HasValue)
            {
                // The baseline is rounded to float precision before it is added. With no baseline
                // report point, the curve is left without an offset.
                offset += (float)baselineResponse.Value;
            }
            yValues = AlignedYValues(yValues, offset);
            // The simulated y values are paired with the unshifted x values, so the ghost curve
            // lines up with the measured curve on its own time axis.
            XyValues = new XyValues(model.XyValues.XValues.ToArray(),
                yValues);
        }

        public XyValues XyValues { get; }

        /// <summary>
        /// The 0.1 is added to the already negated start. For example, -100 becomes -99.9, which is
        /// then added to every x.
        /// </summary>
        private float[] AlignedXValues(ReadOnlyCollection<float> curveXValues, double injectionStart)
        {
            injectionStart += 0.1;
            var result = new List<float>();
            foreach (var xVal in curveXValues)
            {
                result.Add(xVal + (float)injectionStart);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Writes into a new array and leaves the input array unchanged.
        /// </summary>
        private double[] AlignedYValues(double[] curveYValues, double offset)
        {
            var result = new double[curveYValues.Length];
            for (var i = 0; i < curveYValues.Length; i++)
            {
                result[i] = curveYValues[i] + offset;
            }
            return result;
        }

        /// <summary>
        /// Public entry point that discards the injection keys. It returns null for a null curve or
        /// when either report point can't be located.
        /// </summary>
        public static double? GetResponse(ICurveModel curveModel)
        {
            return GetResponse(curveModel, out var injection, out var index);
        }

        /// <summary>
        /// The response is the mean of the late-binding report point minus the mean of the baseline
        /// report point, both keyed by the fixed analyte injection key. For example, 250 - 200
        /// gives 50. If either mean is missing, the result is null.
        /// </summary>
        private static double? GetResponse(
            ICurveModel curveModel, 
            out InjectionTypeAndIndexAndSubIndexModel injectSubIndex,
            out InjectionTypeAndIndexModel injectionModel)
        {
            if (curveModel == null)
            {
                injectSubIndex = null;
                injectionModel = null;
                return null;
            }
            injectSubIndex = GetInjectionTypeAndIndexAndSubIndexModel();
            injectionModel = new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 0);
            var analyteBindingLast = GetReportPointMeanValue(curveModel, injectSubIndex, "Analyte binding late");
            var analyteBaseline = GetReportPointMeanValue(curveModel, injectSubIndex, "Analyte baseline");
            if (!(analyteBindingLast.HasValue && analyteBaseline.HasValue))
            {
                return null;
            }
            return analyteBindingLast.Value - analyteBaseline.Value;
        }

        /// <summary>
        /// Looks up the report point's time and window by key, then locates that window on the
        /// curve's own xy values. It returns null when the window can't be placed on the curve, and
        /// otherwise the mean of the points inside it.
        /// </summary>
        private static double? GetReportPointMeanValue(
            ICurveModel curveModel,
            InjectionTypeAndIndexAndSubIndexModel injectSubIndex,
            string type)
        {
            var reportPointKey = new ReportPointDataModelKey(injectSubIndex, type);
            var time = curveModel.ReportPoints.Time(reportPointKey);
            var width = curveModel.ReportPoints.Window(reportPointKey);
            var xyValues = curveModel.XyValues;
            var reportPointLocation = xyValues.CalculateReportPointLocation((float)time, width);
            if (reportPointLocation == null)
            {
                return null;
            }
            return xyValues.CalculateReportPointValues(reportPointLocation).MeanValue;
        }

        /// <summary>
        /// Uses the same baseline report point as GetResponse, so the offset applied in the
        /// constructor matches the baseline subtracted in the response.
        /// </summary>
        internal static double? GetBaselineResponse(ICurveModel curveModel)
        {
            if (curveModel == null)
            {
                return null;
            }
            var injectSubIndex = GetInjectionTypeAndIndexAndSubIndexModel();
            return GetReportPointMeanValue(curveModel, injectSubIndex, "Analyte baseline");
        }

        private static InjectionTypeAndIndexAndSubIndexModel GetInjectionTypeAndIndexAndSubIndexModel()
        {
            return new InjectionTypeAndIndexAndSubIndexModel(new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 0), 0, 1);
        }

        /// <summary>
        /// Callers only need to handle ArithmeticException. The library's BelbeZoException is not
        /// attached to it.
        /// </summary>
        private double[] Calculate(double[] xArray, MachineLearningGhostCurveData data)
        {
            try
            {
                return CurveMath.CurveCalculateRIODE(BuildExpression(data), xArray);
            }
            catch (BelbeZoException)
            {
                throw new ArithmeticException();
            }
        }

        private static string BuildExpression(MachineLearningGhostCurveData data)
        {
            const string expressionTemplate =
                "\n" +
                " AB+RI + Drift * t;\n" +
                "      $1 = (tc * f ^ (1 / 3)) * (Conc - A);\n" +
                "      $2 = ka * A * B - kd * AB;\n" +
                " A =$1 -$2 | 0;\n" +
                " B = -$2 | Rmax;\n" +
                " AB =$2 | 0";
            const string variablesTemplate =
                "\n" +
                "    @t;ka;kd;Rmax;Conc;tc;f;RI;Drift" +
                "@ka=1;kd=1;Rmax=1;Conc=0;tc=1;f=30;RI=0;Drift=0;" +
                "@0.0;Conc=1;RI=0;" +
                "@20.0;Conc=0;RI=0";

            // "Conc=1" appears only in the segment that starts at "@0.0". The concentration lands
            // there, while the defaults line and the final segment keep Conc=0.
            var variablesText = variablesTemplate.Replace("Conc=1", "Conc=" + data.Concentration.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("f=30", "f=" + data.Flow.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("ka=1", "ka=" + data.Ka.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("kd=1", "kd=" + data.Kd.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("Rmax=1", "Rmax=" + data.RMax.ToString(CultureInfo.InvariantCulture));
            // The injection time replaces the marker of the last segment, and the "@0.0" marker
            // becomes "@0" through invariant formatting. tc is not taken from the data and is
            // always set to this fixed constant.
            variablesText = variablesText.Replace("@20.0", "@" + data.InjectionTime.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("@0.0", "@" + 0.0.ToString(CultureInfo.InvariantCulture));
            variablesText = variablesText.Replace("tc=1", "tc=" + 2.27e+06.ToString(CultureInfo.InvariantCulture));
            return expressionTemplate + variablesText;
        }
    }
}
