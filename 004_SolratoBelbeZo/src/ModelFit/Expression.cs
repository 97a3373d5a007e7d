using System.Globalization;
using Solrato.BelbeZo.ModelFit.ModelFitData;

namespace Solrato.BelbeZo.ModelFit {
    /// <summary>
    /// Fit model given by an expression in one variable, e.g. "a*x+b" with variable "x".
    /// </summary>
    public class Expression : ModelBase {
        public Expression(string expression, string variable)
            : base(MathModelType.Expression, expression, variable) {
        }

        /// <summary>
        /// Evaluates the expression at xArray with the curve's current parameter values.
        /// </summary>
        public override double[] Calculate(int curveIndex, double[] xArray) {
            VerifyCurveIndex(curveIndex);

            // "variable;name=value;..." as CurveCalculateExpression reads it
            string description = Variable;
            foreach (FitCurveParameter par in this[curveIndex]) {
                description += ";" + par.Name + "=" + par.Value.ToString(NumberFormatInfo.InvariantInfo);
            }
            return CurveMath.CurveCalculateExpression(Expression, description, xArray);
        }

        public override string BChart5Expression(int curveIndex) {
            VerifyCurveIndex(curveIndex);
            return Expression;
        }

        public override ModelBaseData ToData() {
            ExpressionModelData result = new ExpressionModelData();
            CopyModelBaseDataTo(result);
            return result;
        }
    }
}
