using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource
{
  /// <summary>
  /// Subtracted Curves.
  /// </summary>
  public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
  {
  }
}
