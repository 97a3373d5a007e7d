/*
 * Turns a fitted parameter number into display text: response values get one decimal, time values
 * are converted to single precision and shown without rounding, and every other format, T-values
 * included, uses three significant digits in scientific notation.
 */
using System;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class ParameterFormatter
    {
        public static string Format(double value, ParameterFormat format)
        {
            switch (format)
            {
                case ParameterFormat.Response:
                    return Formatter.WithOneDecimal(value);
                case ParameterFormat.Time:
                    return Formatter.WithNoRounding(Convert.ToSingle(value));
                default:
                    return Formatter.WithThreeSignificantDigitsScientific(value);
            }
        }
    }
}
