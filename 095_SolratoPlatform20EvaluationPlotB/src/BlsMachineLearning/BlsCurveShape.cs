/*
 * Curve shape annotations: Good, Poor, Uncertain, Na, or None.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public enum BlsCurveShape
    {
        Good,
        Poor,
        Uncertain,
        Na,
        None
    }
}
