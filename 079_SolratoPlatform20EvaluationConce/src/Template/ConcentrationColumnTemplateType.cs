/*
 * Lists the column kinds a concentration table template can hold: calibration curve, calculated
 * and measured concentrations, measured response, averages, CV, compared-to-expected percentages,
 * and normalization factor, run and cycle.
 */
using System.ComponentModel;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    [TypeConverter(typeof(EnumTypeConverter<ConcentrationColumnTemplateType>))]
    public enum ConcentrationColumnTemplateType
    {
        CalibrationCurve,
        CalculatedConcentration,
        MeasuredConcentration,
        MeasuredResponse,
        AverageCalculatedConcentration,
        CV,
        ComparedToExpected,
        NormalizationFactor,
        NormalizationRun,
        NormalizationCycle,
        AverageComparedToExpected
    }
}
