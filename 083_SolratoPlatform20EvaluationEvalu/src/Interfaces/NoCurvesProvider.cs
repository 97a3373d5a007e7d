using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
  /// <summary>
  /// Class to be used instead if no curves are available
  /// </summary>
  public class NoCurvesProvider : IColorByAllCurvesProvider
  {
    /// <summary>
    /// Always returns a new empty list, so callers can modify it freely.
    /// </summary>
    public List<ICurveModel> CreateAllColorByCurvesList()
    {
      return new List<ICurveModel>();
    }
  }
}
