using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// The data curves a curve-analysis curve was fitted from.
    /// </summary>
    public interface IEnumerableCurveModelCollection : IEnumerable<ICurveModel>
    {
    }
}
