/*
 * Returns the sensorgram's extra curve point sources as a new array holding one newly created
 * SubtractionCurvePointSource on each call.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table
{
  public static class SensorgramCurvePointSourceFactory
  {
    public static IReadOnlyCollection<ICurvePointSource> Create()
    {
      return new ICurvePointSource[]
      {
        new SubtractionCurvePointSource()
      };
    }
  }
}
