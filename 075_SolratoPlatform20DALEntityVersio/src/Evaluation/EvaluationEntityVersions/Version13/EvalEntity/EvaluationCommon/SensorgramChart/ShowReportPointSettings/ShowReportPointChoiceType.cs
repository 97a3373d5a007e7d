/*
 * Lists report point display choices in increasing detail, ShowNoReportPoints 0 to
 * ShowReportPointMarkersAndLabels 2.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
  public enum ShowReportPointChoiceType
  {
    ShowNoReportPoints, ShowReportPointMarkers, ShowReportPointMarkersAndLabels
  }
}
