/*
 * Lists axis data sources: ReportPoint 0, TableColumn 1, Combined 2.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
  public enum AxisSourceDal
  {
    ReportPoint,
    TableColumn,
    Combined,
  }
}
