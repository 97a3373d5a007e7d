/*
 * Calibration choices for concentration evaluation: a report point named by string, plus three
 * EnumData selections for response type, calibration curve and fitting function.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Common;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public class CalibrationSettings
    {
        public string ReportPoint { get; set; }
        public EnumData ResponseType { get; set; }
        public EnumData CalibrationCurve { get; set; }
        public EnumData FittingFunction { get; set; }
    }
}
