/*
 * Names blank subtraction search orders; Nearest is 0 here but 2 in BlankDefinitionSearchScopeDal,
 * so the two convert only by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }
}
