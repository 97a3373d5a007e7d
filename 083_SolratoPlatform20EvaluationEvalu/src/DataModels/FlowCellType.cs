/*
 * Lists flow cell settings with explicit values: the single cells One to Four are 0 to 3, and the
 * subtracted pairs are 4 to 7.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Flow cell settings
    /// </summary>
    public enum FlowCellType
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        TwoSubtractedWithOne = 4,
        ThreeSubtractedWithOne = 5,
        FourSubtractedWithOne = 6,
        FourSubtractedWithThree = 7
    }
}
