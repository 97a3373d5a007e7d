using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    /// <summary>
    /// Tool to look up x alignment for a given curve; typically 0 or -injecttime.
    /// </summary>
    public interface IXAlignmentProvider
    {
        /// <summary>
        /// Returned offset is added per curve, typically 0 or the negative inject time.
        /// </summary>
        float GetXAlignment(ICurveModel curveModel);
    }
}
