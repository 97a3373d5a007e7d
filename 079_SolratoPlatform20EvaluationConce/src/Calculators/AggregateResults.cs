/*
 * Immutable holder for the three aggregate values computed for one point group and one
 * normalization mode; each value is null when it could not be computed.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class AggregateResults
    {
        public float? AverageCalculatedConcentration { get; }
        public double? CoefficientOfVariationPercent { get; }
        public double? AverageComparedToExpectedPercent { get; }

        public AggregateResults(float? averageCalculatedConcentration, double? coefficientOfVariationPercent,
            double? averageComparedToExpectedPercent)
        {
            AverageCalculatedConcentration = averageCalculatedConcentration;
            CoefficientOfVariationPercent = coefficientOfVariationPercent;
            AverageComparedToExpectedPercent = averageComparedToExpectedPercent;
        }
    }
}
