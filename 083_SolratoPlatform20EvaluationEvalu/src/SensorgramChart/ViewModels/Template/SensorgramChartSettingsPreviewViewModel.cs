/*
 * Builds a preview section for a sensorgram chart settings template, with rows in a fixed order:
 * injections, then boundary lines if available, the general chart settings rows, the selected
 * report point choice, and the caption rows. The nested previews are created with empty names
 * because only their rows are copied into this section, under this view model's Name.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Template
{
    
    public class SensorgramChartSettingsPreviewViewModel : Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
    {
        private SensorgramChartSettingsTemplateModel Model { get; }
        private string Name { get; }
        private bool IsSystemCaptionAvailable { get; }
        private bool IsBoundaryLinesAvailable { get; }

        public SensorgramChartSettingsPreviewViewModel(SensorgramChartSettingsTemplateModel model, 
            string name, bool isSystemCaptionAvailable, bool isBoundaryLinesAvailable)
        {
            Model = model;
            Name = name;
            IsSystemCaptionAvailable = isSystemCaptionAvailable;
            IsBoundaryLinesAvailable = isBoundaryLinesAvailable;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection(Name,
                new PreviewRow("Show injections", Model.IsInjectionsShown));
            // The boundary lines row appears only when the caller says boundary lines are
            // available for this chart.
            if (IsBoundaryLinesAvailable)
            {
                section.Add(new PreviewRow("Show boundary lines", Model.ShowBoundaryLines));
            }

            var chartSettingsPreviewViewModel = new ChartSettingsPreviewViewModel(Model.ChartSettingsModel, string.Empty);
            foreach (var previewRow in chartSettingsPreviewViewModel.CreateSection().Rows)
            {
                section.Add(previewRow);
            }

            // The first selected choice gives the row's text, taken from the choice type through a
            // static mapping. If no choice is selected, the report point row is left out.
            var selectedShowReportPointChoiceTemplateModel = Model.ShowReportPointChoicesModel.ReportPointModels.FirstOrDefault(r => r.IsSelected);
            if (selectedShowReportPointChoiceTemplateModel != null)
            {
                section.Add(
                    new PreviewRow("Show report points", 
                        SensorgramChart.Models.ShowReportPointSettings.ShowReportPointChoicesModel.DisplayName(
                            selectedShowReportPointChoiceTemplateModel.ShowReportPointChoiceType)));
            }

            // The system caption flag is passed on, so the caption preview decides which caption
            // rows to include.
            var chartCaptionPreviewViewModel = new ChartCaptionPreviewViewModel(Model.ChartCaptionModel,
                string.Empty, IsSystemCaptionAvailable);

            foreach (var previewRow in chartCaptionPreviewViewModel.CreateSection().Rows)
            {
                section.Add(previewRow);
            }

            return section;
        }
    }
}
