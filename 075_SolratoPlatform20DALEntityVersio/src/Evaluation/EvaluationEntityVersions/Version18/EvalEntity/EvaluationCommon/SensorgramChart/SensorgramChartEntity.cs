/*
 * Plain holders grouping a sensorgram chart's settings with its alignments.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;

public class SensorgramChartEntity
{
    public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
    
    public AlignmentsEntity AlignmentsEntity { get; set; }
}

/// <summary>
/// Collects chart settings, report point display choices, caption and range settings, plus two
/// display flags. There is no constructor, so every reference property stays null until assigned
/// and readers must check for null.
/// </summary>
public class SensorgramChartSettingsEntity
{
    public ChartSettings.ChartSettingsEntity ChartSettingsEntity { get; set; }
    public ShowReportPointSettings.ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
    public bool IsInjectionsShown { get; set; }
    public bool ShowBoundaryLines { get; set; }
    public ChartSettings.ChartCaptionEntity ChartCaptionEntity { get; set; }
    public RemoveRanges.ChartRangesEntity ChartRangesEntity { get; set; }
}
