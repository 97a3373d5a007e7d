/*
 * Fits a RIODE model, which has no separate variable. To evaluate a curve, it rewrites the
 * expression with that curve's fitted parameter values and restart points and hands the result to
 * CurveMath. It serializes as RiodeModelData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.BelbeZo.ModelFit.ModelFitData;
using Microsoft.VisualBasic.CompilerServices;

namespace Solrato.BelbeZo.ModelFit {
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method arguments are validated elsewhere"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Method arguments are validated elsewhere")]
    public class RIODE : ModelBase {

        public RIODE(string expression)
            : base(MathModelType.RIODE, expression, "") {
        }

        public RIODE(RiodeModelData riodeModelData)
            : base(riodeModelData) {
        }

        public override double[] Calculate(int curveIndex, double[] xArray) {
            VerifyCurveIndex(curveIndex);
            return CurveMath.CurveCalculateRIODE(BChart5Expression(curveIndex), xArray);
        }

        public string ModelWithValues(IEnumerable<FitCurveParameter> modelParameters, List<double> restartPoints) {
            if (modelParameters == null) {
                throw new ArgumentNullException("modelParameters");
            }
            if (restartPoints == null) {
                throw new ArgumentNullException("restartPoints");
            }

            string result;
            int start = Expression.IndexOf("@", StringComparison.Ordinal);

            int iEnd = Expression.IndexOf("@", start + 1, StringComparison.Ordinal);
            // part of expression that includes variable declaration
            string variableExpr = Expression.Substring(0, iEnd + 1);

            result = Expression.Substring(iEnd + 1);
            foreach (FitCurveParameter par in modelParameters.OrderByDescending(p => p.Name.Length)) {
                // Only text directly after "=" is replaced; longer names are replaced first, so a
                // name matching the start of a longer name does not alter it.
                result = result.Replace("=" + par.Name, "=" + par.Value.ToString("R", System.Globalization.NumberFormatInfo.InvariantInfo));
            }

            // The text after the second "@" must contain another "@"; otherwise start is -1 and
            // Substring throws.
            start = result.IndexOf("@", StringComparison.Ordinal);
            variableExpr += result.Substring(0, start);

            int i = 0;
            string subString;
            while (true) {
                iEnd = result.IndexOf("@", start + 1, StringComparison.Ordinal);
                if (iEnd > 0) {
                    subString = result.Substring(start, iEnd - start);
                } else {
                    subString = result.Substring(start).Trim();
                }
                // The loop stops at an empty segment or when the restart points run out, so
                // segments past the last restart point are dropped.
                if (Operators.CompareString(subString, "", false) == 0 | i >= restartPoints.Count) {
                    break;
                }
                // Restart points use default invariant formatting, not the round-trip format used
                // for parameter values.
                subString = subString.Insert(1, restartPoints.ElementAt(i).ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ";");
                variableExpr += subString;
                if (iEnd < 0) {
                    break;
                }
                ++i;
                start = iEnd;
            }
            return variableExpr;
        }

        public override string BChart5Expression(int curveIndex) {
            VerifyCurveIndex(curveIndex);
            IEnumerable<FitCurveParameter> parameters = this[curveIndex];
            // Uses this curve's own restart points, so each curve can yield a different
            // expression.
            List<double> restart = Curves[curveIndex].RestartPoints;
            return ModelWithValues(parameters, restart);
        }

        public override ModelBaseData ToData() {
            RiodeModelData result = new RiodeModelData();
            CopyModelBaseDataTo(result);
            return result;
        }
    }
}
