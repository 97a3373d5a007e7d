/*
 * Lists marker definition kinds, CurveMarker 0 to ExcludeCurveLocal 3, with CurveMarker as the
 * default.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions
{
  public enum MarkerDefinitionEntityType
  {
    CurveMarker, CurveGroupMarker, ExcludeCurveGlobal, ExcludeCurveLocal
  }
}
