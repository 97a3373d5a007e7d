/*
 * Groups curves by the curve name of their origin, and creates the default entity that selects
 * this grouping choice.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

#nullable enable

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
  public class CurveNameGroupingChoiceModel : GroupingChoiceModel
  {
    public CurveNameGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity, groupingModelCallback) { }

    public static GroupingChoiceEntity CreateDefaultEntity() => new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.CurveName };

    /// <summary>
    /// A null curve and a null curve name both give the empty string as the key.
    /// </summary>
    public override string GetGroupingKey(ICurveModel? curve)
      => curve?.CurveOrigin.CurveName ?? string.Empty;
  }
}
