using Solrato.BelbeZo.Expressions.ExpressionsData;
using System;
using System.Xml.Linq;

namespace Solrato.BelbeZo.Expressions
{
    /// <summary>
    /// An extrenal expression with the 4-parameter logistic equation:
    /// Rhi - (Rhi - Rlo)/(1 + ((x/A1)^A2)) is implemented.
    /// </summary>
    public class FourParameterExpressionFast : Expression
    {
        /// <summary>
        /// Must match the curve computed in CalculatePrivate; both are used, so changing one alone
        /// makes them disagree.
        /// </summary>
        private const string FourParameterExpression = "Rhi - (Rhi - Rlo)/(1+((x/A1)^A2))";
        private const string FourParameterVariable = "x";
        private const string RhiName = "Rhi";
        private const string RloName = "Rlo";
        private const string A1Name = "A1";
        private const string A2Name = "A2";
        /// <summary>
        /// Kept distinct from "FourParameter" so a saved curve reloads as the cached variant.
        /// </summary>
        private const string XmlNodeExpressionType = "FourParameterFast";

        // The following properties are just caches, to make calculation faster.
        // They should be updated every time the expression is recalculated or reset.
        private double _rhi;

        private double _rlo;

        private double _a1;

        /// <summary>
        /// Rhi, Rlo, A1 and A2 mirror parameter values; anything that changes parameters must call
        /// UpdatePropertyValues afterwards or Calculate uses old numbers.
        /// </summary>
        private double _a2;
        public double Rhi
        {
            get
            {
                return _rhi;
            }
        }
        public double Rlo
        {
            get
            {
                return _rlo;
            }
        }
        public double A1
        {
            get
            {
                return _a1;
            }
        }
        public double A2
        {
            get
            {
                return _a2;
            }
        }
        public FourParameterExpressionFast() : base(FourParameterExpression, FourParameterVariable)
        {
            AddParameter(RhiName, ParameterFitType.Fit, false, "YAtXMax");
            AddParameter(RloName, ParameterFitType.Fit, false, "YAtXMin");
            AddParameter(A1Name, ParameterFitType.Fit, true, "XMedian");
            AddParameter(A2Name, ParameterFitType.Fit, false, "1");

            UpdatePropertyValues();
        }

        public FourParameterExpressionFast(double rhi, double rlo, double a1, double a2) : base(FourParameterExpression, FourParameterVariable)
        {
            AddParameter(RhiName, rhi);
            AddParameter(RloName, rlo);
            AddParameter(A1Name, a1);
            AddParameter(A2Name, a2);

            UpdatePropertyValues();
        }

        public FourParameterExpressionFast(XContainer element) : base(element.Element("Expression"))
        {
            // Refreshes the cache from parameters just read from XML.
            UpdatePropertyValues();
        }

        public FourParameterExpressionFast(FourParameterExpressionData secondDegreePolynomialData) : base(secondDegreePolynomialData)
        {
            UpdatePropertyValues();
        }

        public override void Fit(double[] xArray, double[] yArray)
        {
            base.Fit(xArray, yArray);
            // Fitting changes parameter values, so the cache is reloaded right after.
            UpdatePropertyValues();
        }
        /// <summary>
        /// Reads each parameter by name; every constructor adds all four first, so the lookups find
        /// them.
        /// </summary>
        private void UpdatePropertyValues()
        {
            _rhi = GetParameter(RhiName).Value;
            _rlo = GetParameter(RloName).Value;
            _a1 = GetParameter(A1Name).Value;
            _a2 = GetParameter(A2Name).Value;
        }
        /// <summary>
        /// Returns the y value of the expression given an x value.
        /// </summary>
        /// <param name="x">The x value to evaluate.</param>
        /// <returns>The value at x.</returns>
        /// <exception cref="BelbeZoException">The X value is not a number or not a real number (e.g. infinity). / The X value is a NaN.</exception>
        public override double Calculate(double x)
        {
            // Only single values are checked here; the array overload delegates the check to
            // VerifyXArray.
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
            // Holds the last index, not the length, so the loop bound is inclusive.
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
            // Rhi - (Rhi - Rlo)/(1+((x/A1)^A2))
            return _rhi - (_rhi - _rlo) / (1 + Math.Pow(x / _a1, _a2));
        }

        public XElement ToXml()
        {
            return new XElement(XmlNodeExpression, new XAttribute("TYPE", XmlNodeExpressionType), base.ToXml());
        }

        /// <summary>
        /// Serializes the current expression.
        /// </summary>
        /// <returns>A FourParameterExpressionData instance which represents the current expression.</returns>
        public FourParameterExpressionData ToData()
        {
            var fastExpressionData = new FourParameterExpressionData();
            CopyExpressionDataTo(fastExpressionData);
            return fastExpressionData;
        }
    }
}
