/*
 * Template form of a sensorgram chart, made of an alignments part and a settings part.
 * SensorgramChartTemplateMapper builds and reads it, and SensorgramChartTemplateApplier applies
 * it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    public class SensorgramChartTemplateModel
    {
        public AlignmentsTemplateModel AlignmentsModel { get; set; }
        public SensorgramChartSettingsTemplateModel SensorgramChartSettingsModel { get; set; }
    }
}
