using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.BelbeZo;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
	/// <summary>
	/// Calculates a curve that has been fitted.
	/// </summary>
	public class CurveCalculatorKinetics
	{
		/// <summary>
		/// Calculates the y-values from the x-values in <paramref name="xArray"/>.
		/// </summary>
		/// <param name="xArray">X-values.</param>
		/// <returns>The y-values.</returns>
		public double[] Calculate(double[] xArray)
		{
			try
			{
				// An empty description selects the raw RIODE evaluation; otherwise the expression
				// is evaluated with the given parameter values.
				return string.IsNullOrEmpty(_parameterDescription)
					? CurveMath.CurveCalculateRIODE(_expression, xArray)
					: CurveMath.CurveCalculateExpression(_expression, _parameterDescription, xArray);
			}
			catch (BelbeZo.BelbeZoException)
			{
				// Math library failures are rethrown as ArithmeticException with no inner
				// exception.
				throw new ArithmeticException();
			}
		}

		private readonly string _expression;

		private readonly string _parameterDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="CurveCalculatorKinetics"/> class.
		/// </summary>
		/// <param name="fitModel">The fit model.</param>
		/// <param name="curve">The curve model.</param>
		public CurveCalculatorKinetics(FitModelKinetics fitModel, KinCurveModel curve)
		{
			if (fitModel == null)
			{
				throw new ArgumentNullException(nameof(fitModel));
			}

			if (curve == null)
			{
				throw new ArgumentNullException(nameof(curve));
			}

			// RIODE passes fitted values as a separate description; Expression writes them straight into
			// the expression text.
			switch (fitModel.Settings.ModelType)
			{
				case MathModelType.RIODE:
					_expression = fitModel.Settings.Expression;
					_parameterDescription = GetParameterDescription(fitModel, curve);
					break;
				case MathModelType.Expression:
					_expression = GetExpression(fitModel, curve);
					_parameterDescription = null;
					break;
				default:
					throw new NotSupportedException("Model type not supported.");
			}
		}

		private static string GetExpression(FitModelKinetics fitModel, KinCurveModel curve)
		{
			if (curve == null)
			{
				throw new ArgumentNullException(nameof(curve));
			}

			string expression = fitModel.Settings.Expression;

			// The expression must contain at least two '@'; everything after the second one is the
			// definition part that is rewritten.
			int pos = expression.IndexOf("@", StringComparison.Ordinal);
			pos = expression.IndexOf("@", pos + 1, StringComparison.Ordinal);
			string exp = expression.Substring(0, pos);
			string definition = expression.Substring(pos + 1);

			var newExpress = new StringBuilder(exp);

			foreach (TemplateParameterItem parameter in fitModel.ExpTemplateParameters)
			{
				FittedParameterItem param = fitModel.Results.GetParameter(curve.CurveKey.AsString(), parameter.Name);
				// Values are written with four significant digits, so 0.0012345 becomes
				// "0.001235".
				definition = definition.Replace("=" + param.Name, "=" + param.Value.ToString("G4", NumberFormatInfo.InvariantInfo));
			}

			// Restart time should not have decimals due to online expression parser implementation
			ReadOnlyCollection<double> restartTimes = curve.RestartTimes;
			int i = -1;
			// The first piece is appended unchanged; each later piece gets the matching restart
			// time and ';' in front of it.
			var split = definition.Split('@'.ToString(CultureInfo.InvariantCulture).ToCharArray());

			foreach (string item in split)
			{
				if (i == -1)
				{
					newExpress.Append("@");
					newExpress.Append(item);
				}
				else
				{
					newExpress.Append("@");
					// A restart time of 12.34 is written as "12"; extra '@' sections beyond the
					// restart count are dropped.
					newExpress.Append(restartTimes[i].ToString("F0", NumberFormatInfo.InvariantInfo));
					newExpress.Append(";");
					newExpress.Append(item);
				}

				i++;

				// Stopping at the restart count keeps the index in range; with no restart times
				// only the first piece is kept.
				if (i == restartTimes.Count)
				{
					break;
				}
			}

			return newExpress.ToString();
		}

		private static string GetParameterDescription(FitModelKinetics fitModel, KinCurveModel curve)
		{
			// The result reads as "variable;name=value;...", with values in invariant
			// round-trippable form.
			var builder = new StringBuilder(fitModel.Settings.Variable);

			foreach (TemplateParameterItem parameter in fitModel.ExpTemplateParameters)
			{
				FittedParameterItem param = fitModel.Results.GetParameter(curve.CurveKey.AsString(), parameter.Name);
				builder.Append(";");
				builder.Append(param.Name);
				builder.Append("=");
				builder.Append(param.Value.ToString(NumberFormatInfo.InvariantInfo));
			}

			return builder.ToString();
		}
	}
}
