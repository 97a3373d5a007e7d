/*
 * Formats offered for external export: several JSON variants and one XML variant.
 */
namespace Solrato.Platform20.Evaluation.ReportToolPresentation
{
    public enum ExternalExportFormat
    {
        Json,
        JsonIncludingRunData,
        JsonExcludingChartData,
        JsonPreviousFormat,
        XmlPreviousFormat,
    }
}
