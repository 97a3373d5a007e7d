/*
 * Each test builds an expression or fit object from literal values, then checks computed numbers,
 * a BelbeZoException type or generated text. The RIODE tests follow one order. They declare
 * parameters on the model, then add a curve carrying parameter values and restart points, and then
 * read back the expression for curve index 0. RIODE is disposable, so both tests wrap it in using.
 */
using System.Xml.Linq;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.BelbeZo.ModelFit;
using Xunit;

namespace Solrato.Tests.BelbeZo
{
    /// <summary>
    /// The curve math paths that run in managed code (no native Bmath3): the cached logistic and
    /// polynomial evaluation, the linear regression fit, XML persistence and the RIODE model text.
    /// </summary>
    public class ExpressionTests
    {
        [Fact]
        public void FourParameterFast_EvaluatesLogisticAndRejectsNaN()
        {
            // With these arguments the expected outputs fit y = 10·x/(x+2): 10·2/4 = 5 and 10·8/10
            // = 8.
            var expression = new FourParameterExpressionFast(10, 0, 2, 1);

            Assert.Equal(new[] { 5.0, 8.0 }, expression.Calculate(new[] { 2.0, 8.0 }));
            // A NaN x is refused with an XArray-typed exception rather than giving a NaN result.
            var ex = Assert.Throws<BelbeZoException>(() => expression.Calculate(double.NaN));
            Assert.Equal(BelbeZoExceptionType.XArray, ex.ExceptionType);
        }

        [Fact]
        public void LinearRegression_FitsLineAndEstimatesXInRangeOnly()
        {
            var regression = new LinearRegressionExpression();
            // The points lie exactly on y = 2x + 1, so the slope is 2, the intercept 1 and R² 1.
            regression.Fit(new[] { 1.0, 2, 3, 4 }, new[] { 3.0, 5, 7, 9 });

            Assert.Equal(2, regression.Slope, 10);
            Assert.Equal(1, regression.Intercept, 10);
            Assert.Equal(1, regression.R2, 10);
            double x = 0;
            // Solving 7 = 2x + 1 gives x = 3, which lies within 0..10. With the range 4..10, the
            // same x is outside, so the call returns false and sets x to NaN.
            Assert.True(regression.EstimateX(7, 0, 10, ref x));
            Assert.Equal(3, x, 10);
            Assert.False(regression.EstimateX(7, 4, 10, ref x));
            Assert.True(double.IsNaN(x));
        }

        [Fact]
        public void LinearRegression_AllXEqual_FailsFitting()
        {
            // With every x equal, Σ(x − x̄)² is zero and the least-squares slope has no value, so
            // fitting fails instead of dividing by zero.
            var ex = Assert.Throws<BelbeZoException>(() => new LinearRegressionExpression().Fit(new[] { 2.0, 2, 2 }, new[] { 1.0, 2, 3 }));
            Assert.Equal(BelbeZoExceptionType.FittingFailed, ex.ExceptionType);
        }

        [Fact]
        public void SecondDegreePolynomialFast_SurvivesXmlRoundTrip()
        {
            // Going through ToString and Parse makes the restore read text, not the original
            // element object.
            var xml = XElement.Parse(new SecondDegreePolynomialFast(1, 2, 3).ToXml().ToString());

            var restored = new SecondDegreePolynomialFast(xml);

            // 1·2² + 2·2 + 3 = 11, which shows a, b and c come back in their original roles.
            Assert.Equal(11, restored.Calculate(2.0));
            Assert.Equal("a*x^2+b*x+c", restored.Expression);
        }

        [Fact]
        public void Riode_BuildsModelWithParameterValuesAndRestartPoints()
        {
            // In the expected text ka becomes its curve value 2. The restart points 5 and 7.5 are
            // placed in order before the A and B sections.
            using (var riode = new RIODE("X@t@k=ka@A@B"))
            {
                riode.AddParameter("ka", ParameterFit.FitLocal, false);
                var curve = new FitCurve(new[] { 0.0, 5, 10 }, new[] { 0.0, 1, 2 });
                curve.AddParameter("ka", 2);
                curve.AddRestartPoint(5);
                curve.AddRestartPoint(7.5);
                riode.AddCurve(curve);

                Assert.Equal("X@t@k=2@5;A@7.5;B", riode.BChart5Expression(0));
            }
        }

        [Fact]
        public void Riode_ParameterNamePrefixOfAnother_KeepsFullValues()
        {
            // k is a prefix of ka. The expected p=2 shows that ka is replaced as a whole name and
            // not as k followed by a. q keeps all digits of 1.23456.
            using (var riode = new RIODE("X@t@p=ka;q=k@A"))
            {
                riode.AddParameter("k", ParameterFit.FitLocal, false);
                riode.AddParameter("ka", ParameterFit.FitLocal, false);
                var curve = new FitCurve(new[] { 0.0, 5, 10 }, new[] { 0.0, 1, 2 });
                curve.AddParameter("k", 1.23456);
                curve.AddParameter("ka", 2);
                curve.AddRestartPoint(5);
                riode.AddCurve(curve);

                Assert.Equal("X@t@p=2;q=1.23456@5;A", riode.BChart5Expression(0));
            }
        }
    }
}
