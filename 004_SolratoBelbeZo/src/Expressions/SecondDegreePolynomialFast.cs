using Solrato.BelbeZo.Expressions.ExpressionsData;
using System;
using System.Xml.Linq;

namespace Solrato.BelbeZo.Expressions
{
    /// <summary>
    /// An extrenal expression with the second degree polynomial equation:
    /// y = a x^2 + b x + c which is fast to calculate.
    /// </summary>
    public class SecondDegreePolynomialFast : Expression
    {
        private const string SecondDegreeExpression = "a*x^2+b*x+c";
        private const string SecondDegreeVariable = "x";
        private const string AName = "a";
        private const string BName = "b";
        private const string CName = "c";
        /// <summary>
        /// Differs from the plain polynomial's TYPE so reloading restores the cached variant.
        /// </summary>
        private const string XmlNodeExpressionType = "SecondDegreePolynomialFast";

        private double _a;

        private double _b;

        /// <summary>
        /// A, B and C mirror parameter values; call UpdatePropertyValues after any parameter
        /// change.
        /// </summary>
        private double _c;

        public double A
        {
            get
            {
                return _a;
            }
        }
        public double B
        {
            get
            {
                return _b;
            }
        }
        public double C
        {
            get
            {
                return _c;
            }
        }
        public SecondDegreePolynomialFast() : base(SecondDegreeExpression, SecondDegreeVariable)
        {
            AddParameter(AName, ParameterFitType.Fit, false, "0");
            AddParameter(BName, ParameterFitType.Fit, false, "(YAtXMax-YAtXMin)/(XMax-XMin)");
            AddParameter(CName, ParameterFitType.Fit, false, "0");

            UpdatePropertyValues();
        }
        public SecondDegreePolynomialFast(double a, double b, double c) : base(SecondDegreeExpression, SecondDegreeVariable)
        {
            AddParameter(AName, a);
            AddParameter(BName, b);
            AddParameter(CName, c);
            UpdatePropertyValues();
        }

        /// <summary>
        /// Parameters come from XML, so the cache is filled from them here.
        /// </summary>
        public SecondDegreePolynomialFast(XElement element) : base(element.Element("Expression"))
        {
            UpdatePropertyValues();
        }

        public SecondDegreePolynomialFast(SecondDegreePolynomialData secondDegreePolynomialData) : base(secondDegreePolynomialData)
        {
            UpdatePropertyValues();
        }

        public override void Fit(double[] xArray, double[] yArray)
        {
            base.Fit(xArray, yArray);
            // Fitting rewrites parameters; the cache must follow or Calculate uses the pre-fit
            // values.
            UpdatePropertyValues();
        }
        private void UpdatePropertyValues()
        {
            _a = GetParameter(AName).Value;
            _b = GetParameter(BName).Value;
            _c = GetParameter(CName).Value;
        }
        /// <summary>
        /// Returns the y value of the expression given an x value.
        /// </summary>
        /// <param name="x">The x value to evaluate.</param>
        /// <returns>The value at x.</returns>
        /// <exception cref="BelbeZoException">The X value is not a number or not a real number (e.g. infinity). / The X value is a NaN.</exception>
        public override double Calculate(double x)
        {
            // Rejects infinite and NaN x before evaluating.
            if (double.IsInfinity(x))
            {
                throw new BelbeZoException(BelbeZoExceptionType.XArray, "X is infinite.");
            }

            if (double.IsNaN(x))
            {
                throw new BelbeZoException(BelbeZoExceptionType.XArray, "X is NaN.");
            }

            return CalculatePrivate(x);

        }

        /// <summary>
        /// Returns the y values of the expression given an x value.
        /// </summary>
        /// <param name="xArray">The x values to evaluate.</param>
        /// <returns>The value at each xs.</returns>
        /// <exception cref="ArgumentNullException">Parameter xArray cannot be null.</exception>
        /// <exception cref="ArgumentException">Parameter xArray must contain at least one element.</exception>
        /// <exception cref="BelbeZoException">The X array contains a value which is not a number or not a real number (e.g. infinity). / The X array contains a NaN.</exception>
        public override double[] Calculate(double[] xArray)
        {
            CurveMath.VerifyXArray(xArray, false);
            // Last index, not length; the loop bound below is inclusive.
            int xArrayLen = xArray.Length - 1;
            double[] yArray = new double[xArrayLen + 1];

            for (int i = 0; i <= xArrayLen; i++)
            {
                yArray[i] = CalculatePrivate(xArray[i]);
            }

            return yArray;
        }

        /// <summary>
        /// Returns the y value of the expression given an x value.
        /// </summary>
        /// <param name="x">The x value to evaluate.</param>
        /// <returns>The value at x.</returns>
        private double CalculatePrivate(double x)
        {
            // Example a 1, b 2, c 3, x 2: 4 + 4 + 3 = 11.
            return _a * x * x + _b * x + _c;
        }

        public XElement ToXml()
        {
            return new XElement(XmlNodeExpression, new XAttribute("TYPE", XmlNodeExpressionType), base.ToXml());
        }

        /// <summary>
        /// Serializes the current expression.
        /// </summary>
        /// <returns>A SecondDegreePolynomialData instance which represents the current expression.</returns>
        public SecondDegreePolynomialData ToData()
        {
            var fastExpressionData = new SecondDegreePolynomialData();
            CopyExpressionDataTo(fastExpressionData);
            return fastExpressionData;
        }
    }
}
