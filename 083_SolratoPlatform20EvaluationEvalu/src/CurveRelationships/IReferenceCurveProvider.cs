using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
    /// <summary>
    /// Parent curves conatins child curves related to each other on the surface. For example one blank reference curve and three sample curves.
    /// Child curves may contain reference curves pointing to a parent curve in the same grouping.
    /// Reference curves on the child curves may be adjusted so the child curve looks reference subtracted but all are pointing to the same parent.
    /// </summary>
    public interface IReferenceCurveProvider
    {
        /// <summary>
        /// The returned reference may point to a parent in the same grouping, not a separate curve.
        /// </summary>
        ICurveModel GetReferenceCurve(ICurveModel curveModel);
    }
}
