/*
 * Chooses the axes that curves are aligned on: X, Y or both.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Alignment modes
    /// </summary>
    public enum CurveAlignmentMode
    {
        XOnly,
        YOnly,
        XAndY
    }
}
