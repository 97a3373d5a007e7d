/*
 * Blank subtraction types 0 to 3; Nearest is 0 here but 2 in BlankDefinitionSearchScopeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following,
    }
}
