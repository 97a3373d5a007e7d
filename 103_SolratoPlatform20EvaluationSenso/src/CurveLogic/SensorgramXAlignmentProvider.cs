/*
 * Reads a curve's x-alignment by casting the curve model to SubtractionCurveModel and returning
 * its XAlignment value.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.CurveLogic
{
  public class SensorgramXAlignmentProvider : IXAlignmentProvider
  {
    public float GetXAlignment(ICurveModel curveModel)
    {
      // A direct cast: a model of any other type throws InvalidCastException, and null fails when
      // XAlignment is read.
      return ((SubtractionCurveModel) curveModel).XAlignment;
    }
  }
}
