/*
 * Combines the concentration settings: data grouping, a variable-only injection assignment from
 * Settings.Common, and calibration settings. Nothing is created by default, so all three start
 * null.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Common;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public class ConcentrationSettings
    {
        public ConcentrationDataGrouping DataGrouping { get; set; }
        public InjectionAssignmentVariableOnly InjectionAssignment{ get; set; }
        public CalibrationSettings CalibrationSettings { get; set; }
    }
}
