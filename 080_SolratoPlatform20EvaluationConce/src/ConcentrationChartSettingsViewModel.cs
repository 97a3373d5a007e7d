/*
 * Groups the general chart settings, caption and data label view models for a concentration chart.
 * Their setters are internal, and assigning one raises no property change.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationChartSettingsViewModel : PropertyChangedNotifier
    {
        public ChartSettingsViewModel SettingsViewModel { get; internal set; }
        public ChartCaptionViewModel CaptionViewModel { get; internal set; }
        public DataLabelsViewModel DataLabels { get; internal set; }
    }
}
