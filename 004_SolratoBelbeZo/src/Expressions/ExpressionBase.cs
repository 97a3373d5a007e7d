using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;

namespace Solrato.BelbeZo.Expressions
{
	/// <summary>
	/// This class represents a user defined expression and is basically what a BChart5 expression is.
	/// </summary>
	public abstract class ExpressionBase
	{
		private string _expression;
		private string _variable;
		private List<ExpressionParameter> _parameters;

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ExpressionBase()
		{
			_expression = "";
			_variable = "";
			_parameters = new List<ExpressionParameter>();
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Estimate x for the corresponding y.
		/// </summary>
		/// <param name="y">The Y.</param>
		/// <param name="xStart">Search start.</param>
		/// <param name="xEnd">Search end.</param>
		/// <param name="xEstimate">The X.</param>
		/// <returns>True if x is estimated, otherwise false. If false is returned, NaN is returned for x.</returns>
		public virtual bool EstimateX(double y, double xStart, double xEnd, ref double xEstimate)
		{
			bool ret;
			// Parameter values are included in the description, so the estimate uses the current
			// or fitted values.
			var err = NativeMethods.mExprEstimateX(_expression, ParameterDescription(true), y, xStart, xEnd, ref xEstimate);

			switch (err)
			{
				// These two return codes are treated as "no x found" and give false and NaN; every
				// other non-zero code throws.
				case -43:
				case -12:
					ret = false;
					xEstimate = double.NaN;
					break;

				case 0:
					ret = true;
					break;

				default:
					throw new BMath3Exception("mCrvEstimateX", err);
			}

			return ret;
		}

		/// <summary>
		/// Get the parameters.
		/// </summary>
		/// <returns>The parameters.</returns>
		public IEnumerable<ExpressionParameter> Parameters()
		{
			return _parameters;
		}

		/// <summary>
		/// Get a certain parameter.
		/// </summary>
		/// <param name="parameterName">The name of the parameter.</param>
		/// <returns>The parameter, null if it doesn't exist.</returns>
		public ExpressionParameter GetParameter(string parameterName)
		{
			foreach (var p in _parameters)
			{
				// A null name is compared as empty. The comparison is ordinal and case-sensitive,
				// and with duplicate names the first match is returned.
				if (string.CompareOrdinal(p.Name ?? "", parameterName ?? "") == 0) { return p; }
			}

			return null;
		}

		/// <summary>
		/// Calculate a value. The x value must be allowed within the expression despite the sign, for example sqrt(x*x).
		/// </summary>
		/// <param name="x">X value</param>
		/// <returns>Y value</returns>
		public virtual double Calculate(double x)
		{
			// This wraps the single x in a one-element array and uses the array overload.
			var xA = new double[1];

			xA[0] = x;

			return Calculate(xA)[0];
		}

		/// <summary>
		/// Calculate the value of the expression at points in xArray.
		/// </summary>
		/// <param name="xArray">X data points.</param>
		/// <returns>Y data points.</returns>
		public virtual double[] Calculate(double[] xArray)
		{
			// Build a BChart5 expression
			var expression = _variable;

			foreach (var p in _parameters)
			{
				// This builds, for example, "x;a=1.5;b=2". Invariant formatting keeps the decimal
				// point whatever the current culture is.
				expression += ";" + p.Name + "=" + p.Value.ToString(NumberFormatInfo.InvariantInfo);
			}

			return CurveMath.CurveCalculateExpression(_expression, expression, xArray);
		}

		#endregion Public Methods

		#region Public abstract Members

		/// <summary>
		/// Fit an expression to a curve.
		/// </summary>
		/// <param name="xArray">X-values.</param>
		/// <param name="yArray">Y-values.</param>
		public abstract void Fit(double[] xArray, double[] yArray);

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns>A clone.</returns>
		public abstract ExpressionBase Clone();

		#endregion Public abstract Members

		#region Public Properties

		/// <summary>
		/// Description of the variable and the parameters, including the parameter values.
		/// </summary>
		/// <returns>A description.</returns>
		public string ParameterDescription()
		{
			return ParameterDescription(true);
		}

		/// <summary>
		/// Expression in BChart5 format.
		/// </summary>
		public string BChart5Expression
		{
			get
			{
				// The parts are separated by pipes, for example "expr|x|a=1.5|b=2".
				var s = _expression + "|" + _variable;
				foreach (var p in _parameters)
				{
					s += "|" + p.Name + "=" + p.Value.ToString(NumberFormatInfo.InvariantInfo);
				}

				return s;
			}
		}

		/// <summary>
		/// Expression.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
		}

		/// <summary>
		/// Variable
		/// </summary>
		public string Variable
		{
			get { return _variable; }
		}

		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expression">Expression.</param>
		/// <param name="variable">Variable.</param>
		protected ExpressionBase(string expression, string variable): this()
		{
			_expression = expression;
			_variable = variable;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="element">Element.</param>
		protected ExpressionBase(XContainer element)
		{
			if (element == null) { throw new ArgumentNullException("element"); }

			// The element must contain Expression and Variable children.
			_expression = element.Element(XmlNodeExpression).Value;
			_variable = element.Element(XmlNodeVariable).Value;
			_parameters = new List<ExpressionParameter>();

			// When the Parameters element is missing, this yields nothing, so the list stays
			// empty.
			foreach (var p in element.Elements(XmlNodeParameters).Elements())
			{
				_parameters.Add(new ExpressionParameter(p));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expressionBaseData">Expression base data.</param>
		protected ExpressionBase(ExpressionBaseData expressionBaseData)
		{
			// expressionBaseData and its Parameters list must not be null.
			_expression = expressionBaseData.Expression;
			_variable = expressionBaseData.Variable;
			_parameters = expressionBaseData.Parameters.Select(p => new ExpressionParameter(p)).ToList();
		}

		/// <summary>
		/// Convert expression base to Xml.
		/// </summary>
		/// <returns>XML element.</returns>
		protected XElement ToXml()
		{
			// The outer element and the child that holds the expression text share the name
			// "Expression".
			return new XElement(XmlNodeExpression,
				new XAttribute("TYPE", XmlNodeExpressionBase),
				new XElement(XmlNodeExpression, _expression),
				new XElement(XmlNodeVariable, _variable),
				new XElement(XmlNodeParameters, _parameters.Select(p => p.ToXml()))
			);
		}

		/// <summary>
		/// Creates an ExpressionBaseData object from the current ExpressionBase instance.
		/// </summary>
		/// <param name="expressionBaseData">Destination ExpressionBaseData.</param>
		protected void CopyExpressionBaseDataTo(ExpressionBaseData expressionBaseData)
		{
			expressionBaseData.Expression = _expression;
			expressionBaseData.Variable = _variable;
			// A new list is built on every call, so the data object never shares this instance's
			// list.
			expressionBaseData.Parameters = _parameters.Select(p => p.ToExpressionParameterData()).ToList();
		}

		/// <summary>
		/// Check the sizes of the arrays.
		/// </summary>
		/// <param name="xArray">X-values.</param>
		/// <param name="yArray">Y-values.</param>
		protected static void CheckArrays(double[] xArray, double[] yArray)
		{
			// The checks run in order: empty arrays, unequal lengths, fewer than two points, then
			// infinity and NaN in x and then in y. The first failure throws.
			if (xArray == null || xArray.Length == 0) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "No x-values."); }
			if (yArray == null || yArray.Length == 0) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "No y-values."); }
			if (xArray.Length != yArray.Length) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "Arrays does not have the same length"); }
			if (xArray.Length < 2) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "There are too few data points."); }

			foreach (var d in xArray)
			{
				if (double.IsInfinity(d)) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "The x-array contains infinity values."); }
				if (double.IsNaN(d)) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "The x-array contains NaN values."); }
			}

			foreach (var d in yArray)
			{
				if (double.IsInfinity(d)) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "The y-array contains infinity values."); }
				if (double.IsNaN(d)) { throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "The y-array contains NaN values."); }
			}
		}

		/// <summary>
		/// Add a constant parameter.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="value">Parameter value.</param>
		protected void AddParameter(string name, double value)
		{
			var p = new ExpressionParameter(name, value);
			_parameters.Add(p);
		}

		/// <summary>
		/// Add a parameter.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="fit">Parameter fit type, fit or constant.</param>
		/// <param name="positive">True if the parameter must be positive.</param>
		/// <param name="startValueExpression">Start value in text form.</param>
		protected void AddParameter(string name, ParameterFitType fit, bool positive, string startValueExpression)
		{
			var p = new ExpressionParameter(name, fit, positive, startValueExpression);
			_parameters.Add(p);
		}

		/// <summary>
		/// Make a description for the variable and the parameters if any.
		/// </summary>
		/// <param name="includeValues">True if the values should be included, otherwise false.</param>
		/// <returns>A description.</returns>
		protected string ParameterDescription(bool includeValues)
		{
			// Without values this gives "x;a;b", which is what the syntax check passes; with
			// values it gives "x;a=1.5;b=2".
			var s = _variable;

			foreach (var p in _parameters)
			{
				s += ";" + p.Name;
				if (includeValues) { s += "=" + p.Value.ToString(NumberFormatInfo.InvariantInfo); }
			}

			return s;
		}

		/// <summary>
		/// Transfer the expression, variable and the parameters to another instance of ExpressionBase. Used for cloning.
		/// </summary>
		/// <param name="clone">The clone.</param>
		protected void CloneExpressionBase(ExpressionBase clone)
		{
			if (clone == null) { throw new ArgumentNullException("clone"); }

			clone._expression = _expression;
			clone._variable = _variable;
			// The clone gets a new list of cloned parameters, so fitting the clone does not change
			// this instance's parameter values.
			clone._parameters = new List<ExpressionParameter>();

			foreach (var p in _parameters)
			{
				clone._parameters.Add(p.Clone());
			}
		}

		#endregion Protected Methods

		#region Constants

		internal const string XmlNodeExpressionBase = "ExpressionBase";
		internal const string XmlNodeExpression = "Expression";		
		private const string XmlNodeVariable = "Variable";
		private const string XmlNodeParameters = "Parameters";

		#endregion Constants
	}
}
