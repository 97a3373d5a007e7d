namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// A curve that an AlignmentCurveModel may wrap and shift by an alignment.
    /// </summary>
    public interface IAlignableCurveModel : ICurveModel
    {
    }
}
