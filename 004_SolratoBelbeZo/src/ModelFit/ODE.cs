/*
 * Fits an ODE model. The base class runs the fit, and this class evaluates curves by passing the
 * expression and a control string of the variable and fitted parameter values to CurveMath. It
 * serializes as OdeModelData.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.BelbeZo.ModelFit.ModelFitData;

namespace Solrato.BelbeZo.ModelFit {
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method arguments are validated elsewhere"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method arguments are validated elsewhere")]
    public class ODE : ModelBase {
        public ODE(string expression, string variable)
            : base(MathModelType.ODE, expression, variable) {
        }

        public ODE(OdeModelData odeModelData)
            : base(odeModelData) {
        }

        /// <summary>
        /// Parameter values are written in round-trip invariant format, so the computed curve uses
        /// the full values.
        /// </summary>
        public override double[] Calculate(int curveIndex, double[] xArray) {
            VerifyCurveIndex(curveIndex);

            // construct control string
            string expr = Variable;
            // Example: variable "t" with a = 1.5 and b = 2 gives "t;a=1.5;b=2", with parameters in
            // the curve's order.
            foreach (FitCurveParameter par in this[curveIndex]) {
                expr += ";" + par.Name + "=" + par.Value.ToString("R", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            return CurveMath.CurveCalculateODE(Expression, expr, xArray);
        }

        public string BChart5ParameterList(int curveIndex) {
            VerifyCurveIndex(curveIndex);

            // construct control string
            string list = Variable;
            // Builds the same control string as Calculate, for callers that pass the parameter
            // values apart from the expression.
            foreach (FitCurveParameter par in this[curveIndex]) {
                list += ";" + par.Name + "=" + par.Value.ToString("R", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            return list;
        }

        /// <summary>
        /// The expression is returned unchanged; the parameter values travel in
        /// BChart5ParameterList instead.
        /// </summary>
        public override string BChart5Expression(int curveIndex) {
            VerifyCurveIndex(curveIndex);
            return Expression;
        }

        public override ModelBaseData ToData() {
            OdeModelData result = new OdeModelData();
            CopyModelBaseDataTo(result);
            return result;
        }
    }
}
