/*
 * Turns a chart settings template into a preview section of labelled rows. The four grid-line
 * flags and X auto scale are always listed. Log-scale, reference-line, legend and color-by rows
 * appear only when the caller lists that setting as available. Manual minimum and maximum rows
 * appear only for an axis that does not auto-scale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public class ChartSettingsPreviewViewModel : PropertyChangedNotifier
    {
        private ChartSettingsTemplateModel Model { get; set; }
        private string Name { get; set; }

        public ChartSettingsPreviewViewModel(ChartSettingsTemplateModel model, string name)
        {
            Model = model;
            Name = name;
        }

        /// <summary>
        /// This overload treats all five optional settings as available, so every row the model
        /// supports can appear.
        /// </summary>
        public PreviewSection CreateSection()
        {
            return CreateSection(
                new List<ChartSettingsPreviewAvailableType>
                {
                    ChartSettingsPreviewAvailableType.LogX,
                    ChartSettingsPreviewAvailableType.LogY,
                    ChartSettingsPreviewAvailableType.ReferenceLine,
                    ChartSettingsPreviewAvailableType.Legend,
                    ChartSettingsPreviewAvailableType.ColorBy
                }
            );
        }

        public PreviewSection CreateSection(IReadOnlyCollection<ChartSettingsPreviewAvailableType> availableSettings)
        {
            // Rows keep a fixed order: X logarithmic sits between the two auto-scale rows,
            // followed by Y logarithmic, the manual limits, the reference line, the legend and the
            // color-by row.
            var section = new PreviewSection(Name,
                new PreviewRow("Show major X grid lines", Model.IsMajorXGridLinesShown),
                new PreviewRow("Show minor X grid lines", Model.IsMinorXGridLinesShown),
                new PreviewRow("Show major Y grid lines", Model.IsMajorYGridLinesShown),
                new PreviewRow("Show minor Y grid lines", Model.IsMinorYGridLinesShown),
                new PreviewRow("X auto scale", Model.IsXAutoScale)
            );

            if (availableSettings.Contains(ChartSettingsPreviewAvailableType.LogX))
            {
                section.Add(new PreviewRow("X logarithmic", Model.IsXLogarithmic));
            }

            section.Add(new PreviewRow("Y auto scale", Model.IsYAutoScale));

            if (availableSettings.Contains(ChartSettingsPreviewAvailableType.LogY))
            {
                section.Add(new PreviewRow("Y logarithmic", Model.IsYLogarithmic));
            }

            if (!Model.IsXAutoScale)
            {
                // Limits are formatted with the current culture, so 1.5 shows as 1,5 under a
                // culture that uses a decimal comma.
                section.Add(new PreviewRow("X minimum scale", Model.MinXScale.ToString(CultureInfo.CurrentCulture)));
                section.Add(new PreviewRow("X maximum scale", Model.MaxXScale.ToString(CultureInfo.CurrentCulture)));
            }

            if (!Model.IsYAutoScale)
            {
                section.Add(new PreviewRow("Y minimum scale", Model.MinYScale.ToString(CultureInfo.CurrentCulture)));
                section.Add(new PreviewRow("Y maximum scale", Model.MaxYScale.ToString(CultureInfo.CurrentCulture)));
            }

            if (availableSettings.Contains(ChartSettingsPreviewAvailableType.ReferenceLine))
            {
                section.Add(new PreviewRow("Show reference line", Model.IsReferenceLineShown));
            }

            if (availableSettings.Contains(ChartSettingsPreviewAvailableType.Legend))
            {
                section.Add(new PreviewRow("Legend placement", Model.LegendPlacementLocation.ToString()));
            }

            if (availableSettings.Contains(ChartSettingsPreviewAvailableType.ColorBy))
            {
                // A null or empty color-by name shows as (Default).
                section.Add(new PreviewRow("Color by", !string.IsNullOrEmpty(Model.SelectedColorByName) ? Model.SelectedColorByName : "(Default)"));
            }

            return section;
        }
    }
}
