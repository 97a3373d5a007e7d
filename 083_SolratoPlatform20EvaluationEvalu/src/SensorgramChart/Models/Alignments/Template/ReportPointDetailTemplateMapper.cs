/*
 * Converts a report point alignment template between its model and its stored entity by wrapping
 * or unwrapping the report point key; a null argument throws.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
  internal static class ReportPointDetailTemplateMapper
  {
    public static ReportPointDetailTemplateModel MapToModel(ReportPointDetailEntity entity)
    {
      return new ReportPointDetailTemplateModel { ReportPointKey = new ReportPointDataModelKey(entity.ReportPointKeyEntity) };
    }

    public static ReportPointDetailEntity MapToEntity(ReportPointDetailTemplateModel model)
    {
      return new ReportPointDetailEntity { ReportPointKeyEntity = model.ReportPointKey.Entity };
    }
  }
}
