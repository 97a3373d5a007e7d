/*
 * Builds one titled preview section for a concentration chart template by copying rows from the
 * shared chart-settings and chart-caption previews, then adding a data-label row. Each sub-preview
 * is created with an empty name, and only its rows are taken into this section under the name
 * given to the constructor. The slope flag changes the wording of the data-label source text.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Template
{
    public class ConcentrationChartPreviewViewModel : PropertyChangedNotifier
    {
        private ConcentrationChartTemplateModel Model { get; }
        private string Name { get; }
        private bool IsSlope { get; }

        public ConcentrationChartPreviewViewModel(ConcentrationChartTemplateModel model, string name, bool isSlope)
        {
            Model = model;
            Name = name;
            IsSlope = isSlope;
        }

        /// <summary>
        /// availableSettings limits which chart-setting rows appear; the concentration template
        /// preview passes both log-axis settings for the calibration and sample graphs and an empty
        /// array for the control sample graph.
        /// </summary>
        public PreviewSection CreateSection(IReadOnlyCollection<ChartSettingsPreviewAvailableType> availableSettings)
        {
            var section = new PreviewSection(Name);
            foreach (var row in new ChartSettingsPreviewViewModel(Model.Settings, string.Empty).CreateSection(availableSettings).Rows)
            {
                section.Add(row);
            }

            foreach (var row in new ChartCaptionPreviewViewModel(Model.Caption, string.Empty, true).CreateSection().Rows)
            {
                section.Add(row);
            }

            // These display names give concentration column sources their table headings and leave
            // every other source to the base names.
            var displayNames = new ConcentrationCurveSourceTemplateModelDisplayNames();
            section.Add(new PreviewRow("Data labels", ColumnsPreviewViewModel.ToPreviewText(Model.SelectedDataLabelSource, IsSlope, displayNames)));

            return section;
        }
    }
}
