/*
 * Codes run 0 to 3; Nearest is 0 here but 2 in BlankDefinitionSearchScopeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest = 0,
        AverageNearest = 1,
        Preceding = 2,
        Following = 3
    }
}
