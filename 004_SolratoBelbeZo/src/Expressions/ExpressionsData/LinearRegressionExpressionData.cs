/*
 * Holds the serializable state of a linear regression: the base expression text, variable and
 * parameters, plus slope, intercept, their standard deviations, R2 and LRSD.
 * LinearRegressionExpression.ToData fills these properties and its data constructor reads them
 * back. R2 carries the squared correlation coefficient, not r itself, so a value of 1 means every
 * point lay on the fitted line (or every y was equal). A type that was never fitted or loaded
 * passes NaN in all six statistics.
 */
namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    public class LinearRegressionExpressionData : ExpressionBaseData
    {
        private double _Slope;
        private double _SlopeSD;
        private double _Intercept;
        private double _InterceptSD;
        private double _R2;
        private double _LRSD;
        public double Slope
        {
            get
            {
                return _Slope;
            }
            set
            {
                _Slope = value;
            }
        }
        public double SlopeSD
        {
            get
            {
                return _SlopeSD;
            }
            set
            {
                _SlopeSD = value;
            }
        }
        public double Intercept
        {
            get
            {
                return _Intercept;
            }
            set
            {
                _Intercept = value;
            }
        }
        public double InterceptSD
        {
            get
            {
                return _InterceptSD;
            }
            set
            {
                _InterceptSD = value;
            }
        }
        public double R2
        {
            get
            {
                return _R2;
            }
            set
            {
                _R2 = value;
            }
        }
        public double LRSD
        {
            get
            {
                return _LRSD;
            }
            set
            {
                _LRSD = value;
            }
        }
    }
}
