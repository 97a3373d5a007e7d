/*
 * Groups curves by the display name of their origin's sensorgram type, and creates the default
 * entity that selects this grouping choice.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

#nullable enable

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
  public class SensorgramTypeGroupingChoiceModel : GroupingChoiceModel
  {
    public SensorgramTypeGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity, groupingModelCallback) { }

    public static GroupingChoiceEntity CreateDefaultEntity() => new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.SensorgramType };

    /// <summary>
    /// A null curve gets the fixed key N/A instead of throwing, unlike the poly concentration
    /// choices.
    /// </summary>
    public override string GetGroupingKey(ICurveModel? curve)
      => curve != null ? curve.CurveOrigin.SensorgramType.ToDisplayName() : "N/A";
  }
}
