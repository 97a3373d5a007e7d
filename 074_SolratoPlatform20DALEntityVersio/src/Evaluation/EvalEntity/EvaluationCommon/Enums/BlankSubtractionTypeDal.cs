/*
 * Blank subtraction kinds, Nearest 0 to Following 3, in a different order from
 * BlankDefinitionSearchScopeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }
}
