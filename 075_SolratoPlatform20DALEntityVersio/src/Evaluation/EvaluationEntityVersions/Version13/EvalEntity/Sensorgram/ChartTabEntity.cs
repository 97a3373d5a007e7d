/*
 * Saved state of one chart tab in a sensorgram item: whether the tab is selected, its chart
 * settings, and its curve subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram
{
  public class ChartTabEntity
  {
    public bool IsSelected { get; set; }

    public SensorgramChartEntity SensorgramChartEntity { get; set; }

    /// <summary>
    /// The subtraction entity has its own IsSelected flag, separate from this tab's flag.
    /// </summary>
    public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
  }
}
