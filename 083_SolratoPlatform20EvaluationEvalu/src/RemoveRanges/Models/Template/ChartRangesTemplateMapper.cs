/*
 * Converts the chart ranges template model to its stored entity and back, carrying only the
 * RemoveRangeAroundInject flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models.Template
{
  public static class ChartRangesTemplateMapper
  {
    public static ChartRangesEntity MapToEntity(ChartRangesTemplateModel model)
    {
      if (model == null)
      {
        return null;
      }

      return new ChartRangesEntity
      {
        RemoveRangeAroundInject = model.RemoveRangeAroundInject
      };
    }

    public static ChartRangesTemplateModel MapToModel(ChartRangesEntity entity, ChartRangesEntity defaultEntityIfNull)
    {
      // A null entity falls back to the supplied default, so unlike MapToEntity this never returns
      // null; if both are null, the property read throws.
      ChartRangesEntity item = entity ?? defaultEntityIfNull;

      return new ChartRangesTemplateModel
      {
        RemoveRangeAroundInject = item.RemoveRangeAroundInject
      };
    }
  }
}
