/*
 * Chart setting kinds for template previews: log X or Y axis, reference line, legend and color by.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public enum ChartSettingsPreviewAvailableType
    {
        LogX,
        LogY,
        ReferenceLine,
        Legend,
        ColorBy
    }
}
