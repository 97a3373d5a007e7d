/*
 * Presents one calibration curve's fitted parameter values as display strings for a table row.
 * Each parameter property formats the stored nullable value again on every read through
 * FormattParameter. A missing value shows as an empty string, and a present one is shown with four
 * significant digits. The curve label is computed once in the constructor. Parameters must be
 * assigned before CurveNumberAsString runs, because that method reads IsFitSuccessful.
 */
using System.Globalization;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Common.Formatting;
using PropertyChangedNotifier = Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters
{
    public class FitParameterRow : PropertyChangedNotifier
    {
        public CalibrationCurveParameterValues Parameters { get; }

        public string CurveNumber { get; }

        public string R2 => FormattParameter(Parameters.R2);
        public string Intercept => FormattParameter(Parameters.Intercept);
        public string Slope => FormattParameter(Parameters.Slope);
        public string Rhi => FormattParameter(Parameters.Rhi);
        public string Rlo => FormattParameter(Parameters.Rlo);
        public string A1 => FormattParameter(Parameters.A1);
        public string A2 => FormattParameter(Parameters.A2);
        public string Chi2 => FormattParameter(Parameters.Chi2);

        public FitParameterRow(int curveNumber, CalibrationCurveParameterValues parameters)
        {
            Parameters = parameters;
            CurveNumber = CurveNumberAsString(curveNumber);
        }

        private string CurveNumberAsString(int curveNumber)
        {
            // For curve 3 with a failed fit this yields "Fitting failed 3"; otherwise just "3".
            // Both forms format the number with the current culture.
            return Parameters.IsFitSuccessful ?
                curveNumber.ToString(CultureInfo.CurrentCulture) :
                $"Fitting failed {curveNumber.ToString(CultureInfo.CurrentCulture)}";
        }

        private static string FormattParameter(double? parameter)
        {
            return parameter != null ?
                Formatter.WithFourSignificantDigits((double)parameter) :
                "";
        }
    }
}
