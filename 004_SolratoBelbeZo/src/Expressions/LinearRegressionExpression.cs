/*
 * Fits a straight line y = slope·x + intercept to paired x and y arrays by ordinary least squares
 * and keeps the fit statistics: slope and intercept with their standard deviations, the squared
 * correlation coefficient and the residual standard deviation. Fit computes the raw sums once,
 * derives the centred sums Sxx, Suu and Sxu, and takes every statistic from them, then stores
 * slope and intercept as parameters a and b of the text a*x+b. EstimateX inverts the line. The
 * statistics travel through XML (ToXml and the XElement constructor) or through
 * LinearRegressionExpressionData (ToData and the data constructor).
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;

namespace Solrato.BelbeZo.Expressions
{
    /// <summary>
    /// A linear regression which finds an approximate function through the given (x,y) data points.
    /// The function is of the form y(x) = a x + b with a and b obtained by linear regression.
    /// </summary>
    public class LinearRegressionExpression : ExpressionBase
    {
        /// <summary>
        /// Fit results; the parameterless constructor sets all of them to NaN, so a line that was
        /// never fitted or loaded reports NaN rather than zero.
        /// </summary>
        private double _slope;
        private double _slopeSD;
        private double _intercept;
        private double _interceptSD;
        /// <summary>
        /// Holds the squared correlation coefficient r², exposed as R2 and written to XML under
        /// CorrCoefficient.
        /// </summary>
        private double _corrCoefficient;
        /// <summary>
        /// Residual standard deviation of y about the fitted line; it gets a value only when there
        /// are more than two points.
        /// </summary>
        private double _LRSD;
        private const string _XML_NODE_LINEAR_REGRESSION_EXPRESSION = "LinearRegression";
        private const string _XML_NODE_SLOPE = "Slope";
        private const string _XML_NODE_SLOPE_SD = "SlopeSD";
        private const string _XML_NODE_INTERCEPT = "Intercept";
        private const string _XML_NODE_INTERCEPT_SD = "InterceptSD";
        private const string _XML_NODE_CORR_COEFFICIENT = "CorrCoefficient";
        private const string _XML_NODE_LRSD = "LRSD";
        private const string _LINEAR_EXPRESSION = "a*x+b";
        private const string _LINEAR_VARIABLE = "x";
        private const string _A = "a";
        private const string _B = "b";

        public LinearRegressionExpression() : base(_LINEAR_EXPRESSION, _LINEAR_VARIABLE)
        {
            _slope = double.NaN;
            _slopeSD = double.NaN;
            _intercept = double.NaN;
            _interceptSD = double.NaN;
            _corrCoefficient = double.NaN;
            _LRSD = double.NaN;
        }

        /// <summary>
        /// Reads the six statistics from child elements written by ToXml and the base state from
        /// the Expression child. Every child must exist, because Value is read straight from the
        /// result of Element.
        /// </summary>
        public LinearRegressionExpression(XElement element) : base(element.Element("Expression"))
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // TryParse leaves zero in the out field when parsing fails, so NaN is assigned
            // explicitly; the invariant culture matches the format ToXml writes with.
            if (!double.TryParse(element.Element(_XML_NODE_SLOPE).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _slope))
            {
                _slope = double.NaN;
            }

            if (!double.TryParse(element.Element(_XML_NODE_SLOPE_SD).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _slopeSD))
            {
                _slopeSD = double.NaN;
            }

            if (!double.TryParse(element.Element(_XML_NODE_INTERCEPT).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _intercept))
            {
                _intercept = double.NaN;
            }

            if (!double.TryParse(element.Element(_XML_NODE_INTERCEPT_SD).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _interceptSD))
            {
                _interceptSD = double.NaN;
            }

            if (!double.TryParse(element.Element(_XML_NODE_CORR_COEFFICIENT).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _corrCoefficient))
            {
                _corrCoefficient = double.NaN;
            }

            if (!double.TryParse(element.Element(_XML_NODE_LRSD).Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _LRSD))
            {
                _LRSD = double.NaN;
            }
        }

        /// <summary>
        /// Restores the statistics from the data object; its R2 property feeds the
        /// squared-correlation field.
        /// </summary>
        public LinearRegressionExpression(LinearRegressionExpressionData linearRegressionExpressionData) : base(linearRegressionExpressionData)
        {
            _slope = linearRegressionExpressionData.Slope;
            _slopeSD = linearRegressionExpressionData.SlopeSD;
            _intercept = linearRegressionExpressionData.Intercept;
            _interceptSD = linearRegressionExpressionData.InterceptSD;
            _corrCoefficient = linearRegressionExpressionData.R2;
            _LRSD = linearRegressionExpressionData.LRSD;
        }
        /// <summary>
        /// Fits u = m x + b.
        /// </summary>
        /// <param name="xArray">Index = Spot started at 0. The setData of the spot.</param>
        /// <param name="yArray">The property of the ValuePoint.</param>
        public override void Fit(double[] xArray, double[] yArray)
        {
            if (xArray == null)
                throw new ArgumentNullException("xArray");

            if (yArray == null)
                throw new ArgumentNullException("yArray");

            // The loops below index yArray with xArray's indices, so both arrays are read over the
            // same index range.
            CheckArrays(xArray, yArray);

            int i, xArrayLen, yArrayLen;
            // xArrayLen is the last index and yArrayLen is the point count n, both taken from
            // xArray. Example: 3 points give xArrayLen 2 and yArrayLen 3.
            xArrayLen = xArray.Length - 1;
            yArrayLen = xArray.Length;

            // Raw sums Σx, Σy, Σx², Σy² and Σxy, filled by the five loops below.
            double xSum = 0.0;
            double uSum = 0.0;
            double xSqSum = 0.0;
            double uSqSum = 0.0;
            double xuSum = 0.0;

            double Sxx, Suu, Sxu;

            double xSD = 0.0, uSD = 0.0, residualSum = 0.0;

            for (i = 0; i <= xArrayLen; i++)
            {
                xSum += xArray[i];
            }

            for (i = 0; i <= xArrayLen; i++)
            {
                uSum += yArray[i];
            }

            for (i = 0; i <= xArrayLen; i++)
            {
                xSqSum += Math.Pow(xArray[i], 2);
            }

            for (i = 0; i <= xArrayLen; i++)
            {
                uSqSum += Math.Pow(yArray[i], 2);
            }


            for (i = 0; i <= xArrayLen; i++)
            {
                xuSum += xArray[i] * yArray[i];
            }

            // Centred sums: Sxx = Σx² − (Σx)²/n, and likewise for y and for the cross product.
            // Worked example with x {1,2,3} and y {2,4,6}: Σx 6, Σy 12, Σx² 14, Σy² 56, Σxy 28,
            // giving Sxx 2, Suu 8, Sxu 4.
            Sxx = xSqSum - xSum * xSum / yArrayLen;
            Suu = uSqSum - uSum * uSum / yArrayLen;
            Sxu = xuSum - xSum * uSum / yArrayLen;


            // Sxx is zero when every x is equal, so no slope exists and the fit fails; a NaN Sxx
            // also fails this test. Intercept = (Σy − slope·Σx)/n, which in the example is (12 −
            // 2·6)/3 = 0.
            if (Math.Abs(Sxx) > 0.0)
            {
                _intercept = (uSum - Sxu / Sxx * xSum) / yArrayLen;
            }
            else
            {
                throw new BelbeZoException(BelbeZoExceptionType.FittingFailed, "A linear fitting could not be performed.");
            }

            // Slope = Sxu/Sxx, 4/2 = 2 in the example.
            if (Math.Abs(Sxx) > 0.0)
            {
                _slope = Sxu / Sxx;
            }
            else
            {
                throw new BelbeZoException(BelbeZoExceptionType.FittingFailed, "A linear fitting could not be performed.");
            }

            // Sample standard deviations of x and y with n − 1 in the divisor; in the example xSD
            // = √(2/2) = 1 and uSD = √(8/2) = 2.
            if ((yArrayLen - 1) != 0)
            {
                xSD = Math.Sqrt(Sxx / (yArrayLen - 1));
                uSD = Math.Sqrt(Suu / (yArrayLen - 1));
            }

            if (Math.Abs(uSD) > 0.0)
            {
                if (Math.Abs(xSD) > 0.0)
                {
                    // r² = (Sxu / ((n − 1)·xSD·uSD))², which in the example is (4/(2·1·2))² = 1.
                    _corrCoefficient = Math.Pow(Sxu / ((yArrayLen - 1) * xSD * uSD), 2);
                }
                else
                {
                    throw new BelbeZoException(BelbeZoExceptionType.FittingFailed, "A linear fitting could not be performed.");
                }
            }
            else
            {
                // When every y is equal uSD is zero, and r² is set to 1 because a horizontal line
                // then passes through all points.
                _corrCoefficient = 1.0;
            }

            // With exactly two points n − 2 is zero, so the spread statistics below are set to NaN
            // instead of dividing by zero.
            if ((yArrayLen - 2) != 0)
            {
                if (Math.Abs(Sxx) > 0.0)
                {
                    // LRSD = √((Suu − Sxu²/Sxx)/(n − 2)); the example gives √((8 − 16/2)/1) = 0.
                    _LRSD = Math.Sqrt((Suu - Sxu * Sxu / Sxx) / (yArrayLen - 2));
                }

                // Sums the squared residuals y − (slope·x + intercept) so that Yres2 is the
                // residual standard deviation computed directly from the points.
                for (i = 0; i <= xArrayLen; i++)
                {
                    residualSum += (yArray[i] - _slope * xArray[i] - _intercept) * (yArray[i] - _slope * xArray[i] - _intercept);
                }

                double Yres2 = Math.Sqrt(residualSum / (yArrayLen - 2));

                if (Math.Abs(Math.Sqrt(Sxx)) > 0.0)
                {
                    // Standard error of the slope, Yres2/√Sxx.
                    _slopeSD = Yres2 / Math.Sqrt(Sxx);
                }

                if (Math.Abs(yArrayLen * Sxx) > 0.0)
                {
                    // Standard error of the intercept, Yres2·√(Σx²/(n·Sxx)); it is 0 in the
                    // example, as is the slope's, since every point lies on the line.
                    _interceptSD = Yres2 * Math.Sqrt(xSqSum / (yArrayLen * Sxx));
                }
            }
            else
            {
                _slopeSD = double.NaN;
                _interceptSD = double.NaN;
                _LRSD = double.NaN;
            }


            // If slope or intercept came out NaN, for example from NaN input values, the fit fails
            // before a or b is stored; the | operator evaluates both tests.
            if (double.IsNaN(_intercept) | double.IsNaN(_slope))
            {
                throw new BelbeZoException(BelbeZoExceptionType.FittingFailed, "A linear fitting could not be performed.");
            }

            // Store the slope and the intercept as external expression parameters
            AddParameter(_A, _slope);
            AddParameter(_B, _intercept);
        }

        /// <summary>
        /// Solves y = slope·x + intercept for x and accepts the result only inside the inclusive
        /// range xStart to xEnd; otherwise it returns false with xEstimate set to NaN. Example:
        /// slope 2, intercept 0 and y 4 give x 2. Before any fit, slope and intercept are NaN, so
        /// the estimate is NaN, fails both comparisons and the method returns false.
        /// </summary>
        public override bool EstimateX(double y, double xStart, double xEnd, ref double xEstimate)
        {
            xEstimate = (y - _intercept) / _slope;
            if ((xEstimate >= xStart) & (xEstimate <= xEnd))
            {
                return true;
            }
            else
            {
                xEstimate = double.NaN;
                return false;
            }
        }

        public double Slope
        {
            get
            {
                return _slope;
            }
        }

        public double SlopeSD
        {
            get
            {
                return _slopeSD;
            }
        }

        public double Intercept
        {
            get
            {
                return _intercept;
            }
        }

        public double InterceptSD
        {
            get
            {
                return _interceptSD;
            }
        }

        /// <summary>
        /// Squared correlation coefficient from the last fit or load; it is 1 when all y values
        /// were equal.
        /// </summary>
        public double R2
        {
            get
            {
                return _corrCoefficient;
            }
        }

        public double LRSD
        {
            get
            {
                return _LRSD;
            }
        }


        /// <summary>
        /// Starts from the parameterless constructor, lets CloneExpressionBase handle the base
        /// part, then copies the six statistics so the clone reports the same fit.
        /// </summary>
        public override ExpressionBase Clone()
        {
            LinearRegressionExpression cloneExpr = new LinearRegressionExpression();
            this.CloneExpressionBase(cloneExpr);
            cloneExpr._slope = this._slope;
            cloneExpr._slopeSD = this._slopeSD;
            cloneExpr._intercept = this._intercept;
            cloneExpr._interceptSD = this._interceptSD;
            cloneExpr._corrCoefficient = this._corrCoefficient;
            cloneExpr._LRSD = this._LRSD;
            return cloneExpr;
        }

        public XElement ToXml()
        {
            // TYPE LinearRegression plus six statistic children in invariant format, followed by
            // the base XML; the XElement constructor reads the same child names back.
            return new XElement(XmlNodeExpression, new XAttribute("TYPE", _XML_NODE_LINEAR_REGRESSION_EXPRESSION), new XElement(_XML_NODE_SLOPE, _slope.ToString(NumberFormatInfo.InvariantInfo)), new XElement(_XML_NODE_SLOPE_SD, _slopeSD.ToString(NumberFormatInfo.InvariantInfo)), new XElement(_XML_NODE_INTERCEPT, _intercept.ToString(NumberFormatInfo.InvariantInfo)), new XElement(_XML_NODE_INTERCEPT_SD, _interceptSD.ToString(NumberFormatInfo.InvariantInfo)), new XElement(_XML_NODE_CORR_COEFFICIENT, _corrCoefficient.ToString(NumberFormatInfo.InvariantInfo)), new XElement(_XML_NODE_LRSD, _LRSD.ToString(NumberFormatInfo.InvariantInfo)), base.ToXml());
        }

        public LinearRegressionExpressionData ToData()
        {
            LinearRegressionExpressionData linearRegressionExpressionData = new LinearRegressionExpressionData();
            CopyLinearRegressionExpressionDataTo(linearRegressionExpressionData);
            return linearRegressionExpressionData;
        }

        /// <summary>
        /// Fills the base part through CopyExpressionBaseDataTo, then the statistics, with the
        /// squared correlation going to R2.
        /// </summary>
        private void CopyLinearRegressionExpressionDataTo(LinearRegressionExpressionData linearRegressionExpressionData)
        {
            CopyExpressionBaseDataTo(linearRegressionExpressionData);
            linearRegressionExpressionData.Slope = _slope;
            linearRegressionExpressionData.SlopeSD = _slopeSD;
            linearRegressionExpressionData.Intercept = _intercept;
            linearRegressionExpressionData.InterceptSD = _interceptSD;
            linearRegressionExpressionData.R2 = _corrCoefficient;
            linearRegressionExpressionData.LRSD = _LRSD;
        }
    }
}
