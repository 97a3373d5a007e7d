/*
 * Reads the table values for one point, found by its curve key: normalization cycle, run and
 * factor, calibration curve number, measured value, measured and calculated concentrations,
 * average calculated concentration, coefficient of variation, and compared-to-expected
 * percentages. Most return nullable values.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
    public interface IPointValueProvider
    {
        short? GetChannelNormalizationCycleNumber(IKey curveKey);
        TableCalibrationValue GetCalibrationCurveNumber(IKey curveKey);
        int? GetChannelNormalizationRunNumber(IKey curveKey);
        float? GetAverageCalculatedConcentration(IKey curveKey);
        double? GetChannelNormalizationFactor(IKey curveKey);
        double? GetMeasuredValue(IKey curveKey);
        double? GetAverageComparedToExpectedPercent(IKey curveKey);
        double? GetCoefficientOfVariationPercent(IKey curveKey);
        double? GetComparedToExpectedPercent(IKey curveKey);
        TableConcentrationValue GetCalculatedConcentration(IKey curveKey);
        TableConcentrationValue GetMeasuredConcentration(IKey curveKey);
    }
}
