/*
 * Lists machine-learning result column kinds, numbered by position from 0 (ShapeQuality) to 4
 * (RelativeBindingToReference).
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public enum BlsMachineLearningColumnType
    {
        ShapeQuality = 0,
        Classification,
        PredictCertainty,
        BaselineShift,
        RelativeBindingToReference,
    }
}
