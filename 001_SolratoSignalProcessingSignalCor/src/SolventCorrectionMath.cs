/*
 * Evaluates the standard diagnostics of a polynomial least-squares fit and the Student t critical
 * values they are compared against. Leverages and PredictionResiduals both build (X'X)^-1 with
 * InverseNormalMatrix and take the quadratic form v'(X'X)^-1 v, where v = (1, x, x^2, ...). The
 * leverages feed StudentizedResiduals, and both arrays feed DFFITS, so callers compute them in
 * that order on the same x values. The critical values come from bisecting the regularized
 * incomplete beta function. That function uses a continued fraction and a Lanczos log-gamma.
 */
using System;
using System.Linq;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;

namespace Solrato.SignalProcessing.SignalCorrection.SolventCorrection
{
    /// <summary>
    /// Regression diagnostics for the polynomial solvent correction curve: leverages, studentized
    /// residuals, DFFITS, prediction residuals and Student t critical values. The residual variance
    /// is the fit's chi2 (sum of squared residuals over n - p).
    /// </summary>
    internal static class SolventCorrectionMath
    {
        /// <summary>
        /// Used only for the degrees of freedom in AdjustedStudentTQuantile, not for the matrix
        /// size.
        /// </summary>
        private const int NumberOfParameters = 3;

        /// <summary>
        /// Array.Sort(keys, items) sorts xValues ascending in place and moves pointIndexes in step,
        /// so each index stays with its x. It throws ArgumentException if pointIndexes is shorter
        /// than xValues.
        /// </summary>
        internal static void SortPoints(ref double[] xValues, ref int[] pointIndexes)
        {
            Array.Sort(xValues, pointIndexes);
        }

        /// <summary>
        /// Diagonal of the hat matrix of a polynomial with numberOfParameters terms (1, x, x^2, ...).
        /// </summary>
        internal static double[] Leverages(double[] xValues, int numberOfParameters)
        {
            // Leverage h_i = v_i'(X'X)^-1 v_i. With one parameter (a constant), X'X = n, so every
            // point gets 1/n.
            double[,] inverse = InverseNormalMatrix(xValues, numberOfParameters);
            return xValues.Select(x => QuadraticForm(inverse, x)).ToArray();
        }

        internal static double[] StudentizedResiduals(double[] xValues, double[] yValues, double[] leverages, Expression expression, double chi2)
        {
            // Leverages must come from the same xValues in the same order. Example: residual 0.2,
            // chi2 0.04 (s = 0.2) and leverage 0.75 give 0.2 / (0.2 * 0.5) = 2. A leverage of 1
            // makes the denominator zero.
            double[] fitted = expression.Calculate(xValues);
            double s = Math.Sqrt(chi2);
            return Enumerable.Range(0, xValues.Length)
                .Select(i => (yValues[i] - fitted[i]) / (s * Math.Sqrt(1 - leverages[i])))
                .ToArray();
        }

        internal static double[] DFFITS(double[] leverages, double[] studentizedResiduals)
        {
            // Example: studentized residual 2 with leverage 0.5 gives 2 * sqrt(0.5 / 0.5) = 2.
            return Enumerable.Range(0, leverages.Length)
                .Select(i => studentizedResiduals[i] * Math.Sqrt(leverages[i] / (1 - leverages[i])))
                .ToArray();
        }

        /// <summary>
        /// Studentized residuals of new points predicted by the fit made on fitXValues.
        /// </summary>
        internal static double[] PredictionResiduals(double[] fitXValues, Expression expression, double[] xValues, double[] yValues)
        {
            // The points are not part of the fit, so the prediction error variance is s^2(1 +
            // v'(X'X)^-1 v) rather than s^2(1 - h). The matrix is built from fitXValues and sized
            // by the expression's parameter count.
            double[,] inverse = InverseNormalMatrix(fitXValues, expression.Parameters().Count());
            double s = Math.Sqrt(expression.Chi2);
            return Enumerable.Range(0, xValues.Length)
                .Select(i => (yValues[i] - expression.Calculate(xValues[i])) / (s * Math.Sqrt(1 + QuadraticForm(inverse, xValues[i]))))
                .ToArray();
        }

        /// <summary>
        /// Two-sided critical value of Student's t with the given degrees of freedom.
        /// </summary>
        internal static double StudentTQuantile(SignificanceLevel significance, int degreesOfFreedom)
        {
            // With the default level and 10 degrees of freedom this gives about 2.228, the t with
            // P(|T| > t) = 0.05.
            return TwoSidedTQuantile(Alpha(significance), degreesOfFreedom);
        }

        /// <summary>
        /// Two-sided critical value for the largest of numberOfPoints residuals (Bonferroni), with
        /// numberOfPoints - 3 degrees of freedom.
        /// </summary>
        internal static double AdjustedStudentTQuantile(SignificanceLevel significance, int numberOfPoints)
        {
            // Example: 10 points at Moderate use alpha 0.01 / 10 = 0.001 with 7 degrees of
            // freedom. Three points or fewer give df below 1 and so NaN.
            return TwoSidedTQuantile(Alpha(significance) / numberOfPoints, numberOfPoints - NumberOfParameters);
        }

        private static double Alpha(SignificanceLevel significance)
        {
            // Any level other than Strict or Moderate falls to 0.05.
            switch (significance)
            {
                case SignificanceLevel.Strict:
                    return 0.001;
                case SignificanceLevel.Moderate:
                    return 0.01;
                default:
                    return 0.05;
            }
        }

        private static double TwoSidedTQuantile(double alpha, int degreesOfFreedom)
        {
            // Bisection is on z = df/(df + t^2), between 0 and 1. If the tail probability at z is
            // below alpha, t is too large and z too small, so low moves up.
            if (degreesOfFreedom < 1) { return double.NaN; }
            // P(|T| > t) = I_z(df/2, 1/2) with z = df/(df + t^2), increasing in z: bisect on z.
            double low = 0, high = 1;
            // 100 halvings shrink the interval below double precision.
            for (int i = 0; i < 100; i++)
            {
                double z = (low + high) / 2;
                if (IncompleteBeta(z, degreesOfFreedom / 2.0, 0.5) < alpha) { low = z; } else { high = z; }
            }
            double zAlpha = (low + high) / 2;
            // Inverts z = df/(df + t^2) to t = sqrt(df(1 - z)/z).
            return Math.Sqrt(degreesOfFreedom * (1 - zAlpha) / zAlpha);
        }

        /// <summary>
        /// Regularized I_x(a, b). front is x^a(1-x)^b/B(a,b), built in logs so large gamma values
        /// do not overflow. Past (a+1)/(a+b+2) the symmetry I_x(a,b) = 1 - I_{1-x}(b,a) keeps the
        /// fraction quickly convergent. For df 10 (a = 5, b = 0.5) that threshold is 0.8.
        /// </summary>
        private static double IncompleteBeta(double x, double a, double b)
        {
            if (x <= 0) { return 0; }
            if (x >= 1) { return 1; }
            double front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x));
            return x < (a + 1) / (a + b + 2)
                ? front * BetaContinuedFraction(x, a, b) / a
                : 1 - front * BetaContinuedFraction(1 - x, b, a) / b;
        }

        /// <summary>
        /// Evaluates the continued fraction by running products c and d. Any value near zero is
        /// replaced by tiny so no step divides by zero. Each m adds the even term (step 0) and then
        /// the odd term (step 1). The loop stops when the last factor d*c is within 1e-15 of 1, or
        /// after 300 rounds.
        /// </summary>
        private static double BetaContinuedFraction(double x, double a, double b)
        {
            const double tiny = 1e-300;
            double c = 1, d = 1 - (a + b) * x / (a + 1);
            d = 1 / (Math.Abs(d) < tiny ? tiny : d);
            double h = d;
            for (int m = 1; m <= 300; m++)
            {
                for (int step = 0; step < 2; step++)
                {
                    double aa = step == 0
                        ? m * (b - m) * x / ((a + 2 * m - 1) * (a + 2 * m))
                        : -(a + m) * (a + b + m) * x / ((a + 2 * m) * (a + 2 * m + 1));
                    d = 1 + aa * d;
                    d = 1 / (Math.Abs(d) < tiny ? tiny : d);
                    c = 1 + aa / c;
                    if (Math.Abs(c) < tiny) { c = tiny; }
                    h *= d * c;
                }
                if (Math.Abs(d * c - 1) < 1e-15) { break; }
            }
            return h;
        }

        private static double LogGamma(double x)
        {
            // Lanczos approximation (g = 7)
            double[] coefficients = { 0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
                -176.61502916214059, 12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };
            // The series gives ln Gamma(z+1), so z = x - 1 makes the result ln Gamma(x). t is z +
            // g + 0.5. The callers' arguments are at least 0.5, which keeps every x + i positive.
            x -= 1;
            double sum = coefficients[0];
            for (int i = 1; i < coefficients.Length; i++) { sum += coefficients[i] / (x + i); }
            double t = x + 7.5;
            return 0.5 * Math.Log(2 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(sum);
        }

        /// <summary>
        /// Sums x^j * M[j,k] * x^k over the matrix size. Math.Pow(0, 0) is 1, so the constant term
        /// stays 1 at x = 0. For p = 3 and x = 2, v = (1, 2, 4).
        /// </summary>
        private static double QuadraticForm(double[,] matrix, double x)
        {
            int p = matrix.GetLength(0);
            double sum = 0;
            for (int j = 0; j < p; j++)
                for (int k = 0; k < p; k++)
                    sum += Math.Pow(x, j) * matrix[j, k] * Math.Pow(x, k);
            return sum;
        }

        /// <summary>
        /// (X'X)^-1 of the polynomial design matrix, by Gauss-Jordan elimination.
        /// </summary>
        private static double[,] InverseNormalMatrix(double[] xValues, int numberOfParameters)
        {
            int p = numberOfParameters;
            // Fewer points than parameters cannot give an invertible X'X.
            if (xValues.Length < p) { throw new BelbeZoException(BelbeZoExceptionType.InsufficientData); }
            var a = new double[p, 2 * p];
            for (int j = 0; j < p; j++)
            {
                // Entry (j,k) is the sum of x^(j+k). For x = {0, 1, 2} and p = 2 this is [[3, 3],
                // [3, 5]].
                for (int k = 0; k < p; k++) { a[j, k] = xValues.Sum(x => Math.Pow(x, j + k)); }
                a[j, p + j] = 1;
            }
            for (int col = 0; col < p; col++)
            {
                int pivot = col;
                // Partial pivoting takes the largest magnitude at or below the diagonal in this
                // column.
                for (int r = col + 1; r < p; r++) { if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) { pivot = r; } }
                // The threshold is relative to a[0,0]. That is the point count n for the first
                // column and 1 once row 0 is normalized, so later columns use an absolute 1e-12.
                if (Math.Abs(a[pivot, col]) < 1e-12 * Math.Abs(a[0, 0])) { throw new BelbeZoException(BelbeZoExceptionType.SingularMatrix); }
                // Whole rows are swapped, identity half included, so the right half follows the
                // same operations.
                for (int k = 0; k < 2 * p; k++) { double t = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = t; }
                double div = a[col, col];
                for (int k = 0; k < 2 * p; k++) { a[col, k] /= div; }
                // Clears the column in every other row, above and below, so no back substitution
                // is needed.
                for (int r = 0; r < p; r++)
                {
                    if (r == col) { continue; }
                    double f = a[r, col];
                    for (int k = 0; k < 2 * p; k++) { a[r, k] -= f * a[col, k]; }
                }
            }
            var inverse = new double[p, p];
            // The left half is now the identity, so the right half is the inverse.
            for (int j = 0; j < p; j++) for (int k = 0; k < p; k++) inverse[j, k] = a[j, p + k];
            return inverse;
        }
    }
}
