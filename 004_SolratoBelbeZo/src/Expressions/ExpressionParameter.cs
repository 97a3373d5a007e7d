using System;
using System.Globalization;
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;

namespace Solrato.BelbeZo.Expressions
{
	/// <summary>
	/// Represents a parameter.
	/// </summary>
	public class ExpressionParameter
	{
		private string _name;
		private double _value;
		private ParameterFitType _fit;
		private bool _positive;
		private string _startValueExpression;
		private double _startValue;
		private double _standardError;
		private string _description;
		private object _tag;

		private ExpressionParameter()
		{
			_name = "";
			// Value and standard error are NaN until they are given or fitted, while the numeric
			// start value keeps its default of 0.
			_value = double.NaN;
			_fit = ParameterFitType.Constant;
			_positive = false;
			_startValueExpression = "";
			_standardError = double.NaN;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <param name="value">Value of the parameter.</param>
		public ExpressionParameter(string name, double value) : this()
		{
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <param name="fit">Fit type</param>
		/// <param name="positive">Must the parameter have a positive value?</param>
		/// <param name="startValueExpression">Start value, a number or an expression</param>
		public ExpressionParameter(string name, ParameterFitType fit, bool positive, string startValueExpression) : this()
		{
			_name = name;
			_fit = fit;
			_positive = positive;
			_startValueExpression = startValueExpression;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="element">Xml element.</param>
		public ExpressionParameter(XContainer element)
		{
			if (element == null) { throw new ArgumentNullException("element"); }

			_name = element.Element(XmlNodeParameterName).Value;
			// An unparsable value reads back as NaN instead of throwing.
			if (!double.TryParse(element.Element(XmlNodeParameterValue).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _value)) { _value = double.NaN; }
			// The Fit text must equal "Fit" exactly; any other text reads as Constant.
			_fit = element.Element(XmlNodeParameterFit).Value.Equals(ParameterFitType.Fit.ToString()) ? ParameterFitType.Fit : ParameterFitType.Constant ;
			// bool.Parse throws unless the text is "True" or "False", ignoring case.
			_positive = bool.Parse(element.Element(XmlNodeParameterPositive).Value);
			_startValueExpression = element.Element(XmlNodeParameterStartValueExpression).Value;

			if (!double.TryParse(element.Element(XmlNodeParameterStartValue).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _startValue))
			{
				_startValue = double.NaN;
			}

			if (!double.TryParse(element.Element(XmlNodeParameterStandardError).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _standardError))
			{
				_standardError = double.NaN;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expressionParameterData">Data for the expression parameter.</param>
		internal ExpressionParameter(ExpressionParameterData expressionParameterData)
		{
			_name = expressionParameterData.Name;
			_value = expressionParameterData.Value;
			_fit = expressionParameterData.Fit;
			_positive = expressionParameterData.Positive;
			_startValueExpression = expressionParameterData.StartValueExpression;
			_startValue = expressionParameterData.StartValue;
			_standardError = expressionParameterData.StandardError;
			_description = expressionParameterData.Description;
			_tag = expressionParameterData.Tag;
		}

		/// <summary>
		/// Parameter name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Parameter value.
		/// </summary>
		public double Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Standard error of the parameter value.
		/// </summary>
		public double StandardError
		{
			get { return _standardError; }
		}

		/// <summary>
		/// Start value of the expression.
		/// </summary>
		public string StartValueExpression
		{
			get { return _startValueExpression; }
		}

		/// <summary>
		/// Fit type.
		/// </summary>
		public ParameterFitType Fit
		{
			get { return _fit; }
		}

		/// <summary>
		/// True if the parameter must be positive.
		/// </summary>
		public bool Positive
		{
			get { return _positive; }
		}

		/// <summary>
		/// Description about the parameter.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Any object you want to include in the expression parameter for internal usage and get return back in FitParameterExpression.
		/// </summary>
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Fit calls this after each successful fit to store the fitted value.
		/// </summary>
		internal void SetValue(double valueIn)
		{
			_value = valueIn;
		}

		internal void SetStandardError(double standardErrorIn)
		{
			_standardError = standardErrorIn;
		}

		internal ExpressionParameter Clone()
		{
			var p = new ExpressionParameter(_name, _value)
			{
				_name = _name,
				_value = _value,
				_fit = _fit,
				_positive = _positive,
				_startValueExpression = _startValueExpression,
				_startValue = _startValue,
				_standardError = _standardError,
				_description = _description,
				_tag = _tag
			};

			return p;
		}

		internal XElement ToXml()
		{
			return new XElement(XmlNodeParameter,
				new XElement(XmlNodeParameterName, _name),
				new XElement(XmlNodeParameterValue, _value.ToString(NumberFormatInfo.InvariantInfo)),
				new XElement(XmlNodeParameterFit, _fit.ToString()),
				new XElement(XmlNodeParameterPositive, _positive.ToString()),
				new XElement(XmlNodeParameterStartValueExpression, _startValueExpression),
				new XElement(XmlNodeParameterStartValue, _startValue.ToString(NumberFormatInfo.InvariantInfo)),
				new XElement(XmlNodeParameterStandardError, _standardError.ToString(NumberFormatInfo.InvariantInfo))
			);
		}

		internal ExpressionParameterData ToExpressionParameterData()
		{
			var expressionParameterData = new ExpressionParameterData
			{
				Name = _name,
				Value = _value,
				Fit = _fit,
				Positive = _positive,
				StartValueExpression = _startValueExpression,
				StartValue = _startValue,
				StandardError = _standardError,
				Description = _description,
				Tag = _tag
			};

			return expressionParameterData;
		}

		#region Constants

		private const string XmlNodeParameter = "Parameter";
		private const string XmlNodeParameterName = "Name";
		private const string XmlNodeParameterValue = "Value";
		private const string XmlNodeParameterFit = "Fit";
		private const string XmlNodeParameterPositive = "Positive";
		private const string XmlNodeParameterStartValueExpression = "StartValueExpression";
		private const string XmlNodeParameterStartValue = "StartValue";
		private const string XmlNodeParameterStandardError = "StandardError";

		#endregion Constants
	}
}
