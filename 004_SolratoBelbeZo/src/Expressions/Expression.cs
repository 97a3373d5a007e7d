using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;
using Solrato.BelbeZo.ModelFit;

namespace Solrato.BelbeZo.Expressions
{
	/// <summary>
	/// This class represents a user defined expression and is basically what a BChart5 expression is.
	/// </summary>
	public class Expression : ExpressionBase
	{
		/// <summary>
		/// Stays NaN until a fit completes; it is carried through the XML and data round trips
		/// unchanged.
		/// </summary>
		private double _chi2;
		private int _noIterations;

		#region Constructors

		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected Expression()
		{
			_chi2 = double.NaN;
			_noIterations = 0;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expression">Expression.</param>
		/// <param name="variable">Variable.</param>
		public Expression(string expression, string variable): base(expression, variable)
		{
			_chi2 = double.NaN;
			_noIterations = 0;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="element">XML element.</param>
		public Expression(XContainer element) : base(element.Element(XmlNodeExpression))
		{
			if (element == null) { throw new ArgumentNullException("element"); }

			// Chi2 is stored as invariant-culture text, so NaN is written as "NaN" and reads back
			// as NaN; any other unparsable text also becomes NaN.
			if (!double.TryParse(element.Element(XmlNodeChi2).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _chi2))
			{
				_chi2 = double.NaN;
			}

			// Unlike Chi2, the iteration count has no fallback: text that is not an integer
			// throws.
			_noIterations = int.Parse(element.Element(XmlNodeNumberOfIterations).Value, NumberStyles.Any, NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="expressionData">Data for the expression.</param>
		public Expression(ExpressionData expressionData) : base(expressionData)
		{
			_chi2 = expressionData.Chi2;
			_noIterations = expressionData.NoIterations;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Add parameter.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="value">Parameter value.</param>
		public new void AddParameter(string name, double value)
		{
			base.AddParameter(name, value);
		}

		/// <summary>
		/// Add parameter.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <param name="fit">Parameter fit type, fit or constant.</param>
		/// <param name="positive">True if the parameter must be positive.</param>
		/// <param name="startValueExpression">Start value in text form.</param>
		public new void AddParameter(string name, ParameterFitType fit, bool positive, string startValueExpression)
		{
			base.AddParameter(name, fit, positive, startValueExpression);
		}

		/// <summary>
		/// Performs a syntax check of the expression.
		/// </summary>
		/// <param name="parsedLength">An integer that returns the characters that has been parsed.</param>
		/// <param name="errorMessage">A string that returns the error message if the syntax has an error, otherwise an empty string.</param>
		/// <returns>True if the syntax is OK, false if an error was detected.</returns>
		public bool SyntaxCheck(ref int parsedLength, ref string errorMessage)
		{
			// The native check writes its message into this fixed 200-character buffer of nulls;
			// bufLen tells it how much room there is.
			var bufLen = 200;
			var buffer = new string('\0', bufLen);

			if (NativeMethods.mExpressionSyntaxCheck(Expression, ParameterDescription(false), ref parsedLength, buffer, bufLen) == 0)
			{
				return true;
			}

			// The buffer is returned as it stands, so unused trailing null characters remain in
			// the message.
			errorMessage = buffer;
			return false;
		}

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Chi2 from the latest fit.
		/// </summary>
		public double Chi2
		{
			get { return _chi2; }
		}

		/// <summary>
		/// Number of iterations in the latest fit.
		/// </summary>
		public int NoIterations
		{
			get { return _noIterations; }
		}

		#endregion Public Properties

		#region ExpressionBase members

		/// <summary>
		/// Fits a user defined expression to x,y data points. If there is a one to one mapping between x and y, the x-array must be sorted otherwise an
		/// exception is thrown. If the y data points are grouped up the x-array must not be sorted, but the groups must be sorted. Groups can't overlap
		/// like this: (1, 2, 3, 4, 3, 5, 6, 7).
		/// </summary>
		/// <param name="xArray">X data points.</param>
		/// <param name="yArray">Y data points.</param>
		public override void Fit(double[] xArray, double[] yArray)
		{
			CheckArrays(xArray, yArray);

			// Sort
			var points = Enumerable.Range(0, xArray.Length)
				.Select(i => new DataPoint(xArray[i], yArray[i]))
				.OrderBy(p => p.X)
				.ThenBy(p => p.Y)
				.ToArray();

			// The points are sorted by x, then by y, so the native fit gets ascending x with equal
			// x values next to each other. For example, (2,5),(1,3),(1,1) becomes x = 1,1,2 and y
			// = 1,3,5.
			var xData = points.Select(p => p.X).ToArray();
			var yData = points.Select(p => p.Y).ToArray();

			// Exceptions are thrown from mCrvFitExpression() if there are to few unique x-values, but let's be explet anyway.
			var fixedCount = Parameters().Count(p => p.Fit == ParameterFitType.Fit);
			// This counts distinct x values by comparing sorted neighbours and stops once there
			// are as many as fitted parameters. For example, with x = 1,1,2,3 and 3 fitted
			// parameters, the count goes 1,2,3 and then breaks. Because the test is against
			// double.Epsilon, only exactly equal values count as the same x.
			var noOfX = 1;

			for (var i = 0; i <= xData.Length - 2; i++)
			{
				if (Math.Abs(xData[i] - xData[i + 1]) > double.Epsilon) { ++noOfX; }
				if (noOfX >= fixedCount) { break; }
			}

			if (noOfX < fixedCount)
			{
				throw new BelbeZoException(BelbeZoExceptionType.InvalidArgument, "There are not enough unique x-values.");
			}

			// The full name is needed because this class is also called Expression.
			var fit = new global::Solrato.BelbeZo.ModelFit.Expression(Expression, Variable);

			try
			{
				foreach (var p in Parameters())
				{
					switch (p.Fit)
					{
						case ParameterFitType.Fit:
							// Fit maps to FitLocal and Constant maps to Fixed; any other fit type
							// adds no parameter to the fit.
							fit.AddParameter(p.Name, ParameterFit.FitLocal, p.Positive);
							break;

						case ParameterFitType.Constant:
							fit.AddParameter(p.Name, ParameterFit.Fixed, p.Positive);
							break;
					}
				}

				try
				{
					var curve = new FitCurve(xData, yData);

					double fd;
					foreach (var p in Parameters())
					{
						// A numeric start value is used directly; any other text is evaluated as
						// an expression against the sorted data.
						if (double.TryParse(p.StartValueExpression, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out fd))
						{
							curve.AddParameter(p.Name, fd);
							continue;
						}

						// Try with a BChart5 expression
						fd = CurveMath.CurveCalcChar(p.StartValueExpression, xData, yData);
						curve.AddParameter(p.Name, fd);
					}

					fit.AddCurve(curve);

					fit.BeginFit();
					// DoIteration updates _noIterations by reference and returns true when the fit
					// is finished; Sleep(0) yields the thread between iterations.
					while (!fit.DoIteration(ref _noIterations)) { Thread.Sleep(0); }
				}
				catch (BelbeZoException ex) when (ex.ExceptionType == BelbeZoExceptionType.FloatingPointException)
				{
					// Only floating point errors become FittingFailed; any other exception
					// propagates unchanged. EndFit runs in both cases.
					throw new BelbeZoException(BelbeZoExceptionType.FittingFailed);
				}
				finally
				{
					fit.EndFit();
				}

				foreach (var p in Parameters())
				{
					// The results are read from curve 0, which is the only curve added above.
					p.SetValue(fit.GetParameterValue(0, p.Name));
					p.SetStandardError(fit.GetParameterStandardError(0, p.Name));
				}

				// Chi2 is set only after a successful fit; if the fit throws, the previous Chi2
				// remains while _noIterations may already have changed.
				_chi2 = fit.Chi2;
			}
			finally
			{
				// This disposes the fit even when adding parameters or starting the fit throws.
				fit?.Dispose();
			}
		}

		/// <summary>
		/// Clone myself.
		/// </summary>
		/// <returns>An Expression.</returns>
		public override ExpressionBase Clone()
		{
			// The protected constructor leaves the base fields at their defaults; Clone then
			// copies everything across.
			var clone = new Expression();
			Clone(clone);
			return clone;
		}

		/// <summary>
		/// Clone yourself.
		/// </summary>
		/// <param name="cloneTo">The clone.</param>
		protected void Clone(Expression cloneTo)
		{
			if (cloneTo == null) { throw new ArgumentNullException("cloneTo"); }

			CloneExpressionBase(cloneTo);
			cloneTo._chi2 = _chi2;
			cloneTo._noIterations = _noIterations;
		}

		#endregion ExpressionBase members

		#region Xml Members

		/// <summary>
		/// Convert the expression to Xml.
		/// </summary>
		/// <returns>XML element.</returns>
		public new XElement ToXml()
		{
			// The base element is nested inside this one, and the XML constructor passes that
			// inner Expression child to the base.
			return new XElement(XmlNodeExpression,
					new XAttribute("TYPE", XmlNodeExpressionType),
					new XElement(XmlNodeChi2, _chi2.ToString(NumberFormatInfo.InvariantInfo)),
					new XElement(XmlNodeNumberOfIterations, _noIterations.ToString(NumberFormatInfo.InvariantInfo)),
					base.ToXml()
			);
		}

		#endregion Xml Members

		#region Data Members

		/// <summary>
		/// Creates an ExpressionData object from this instance.
		/// </summary>
		/// <returns>The expression data.</returns>
		public ExpressionData ToData()
		{
			var expressionData = new ExpressionData();
			CopyExpressionDataTo(expressionData);
			return expressionData;
		}

		/// <summary>
		/// Copies the information from this instance to the passed in ExpressionData.
		/// </summary>
		/// <param name="expressionData">Destination ExpressionData.</param>
		protected void CopyExpressionDataTo(ExpressionData expressionData)
		{
			CopyExpressionBaseDataTo(expressionData);
			expressionData.Chi2 = _chi2;
			expressionData.NoIterations = _noIterations;
		}

		#endregion Data Members

		#region All

		#region Private stuff

		/// <summary>
		/// User defined expressions can't handle arrays with double entries for y-values for the same x-value. We must separate the double values into two arrays.
		/// </summary>
		private class DataPoint
		{
			private double _X;
			private double _Y;

			public DataPoint(double x, double y)
			{
				_X = x;
				_Y = y;
			}

			public double X { get { return _X; } }
			public double Y { get { return _Y; } }
		}

		#endregion Private stuff

		#region Constants

		private const string XmlNodeChi2 = "Chi2";
		private const string XmlNodeNumberOfIterations = "NumberOfIterations";
		private const string XmlNodeExpressionType = "UserDefined";

		#endregion Constants

		#endregion All
	}
}
