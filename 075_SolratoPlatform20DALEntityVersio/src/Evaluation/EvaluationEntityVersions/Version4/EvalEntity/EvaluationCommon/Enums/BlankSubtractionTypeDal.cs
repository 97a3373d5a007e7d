/*
 * Picks which blank curves are subtracted. Nearest is 0 and the default here, but it is 2 in
 * BlankDefinitionSearchScopeDal.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest = 0,
        AverageNearest = 1,
        Preceding = 2,
        Following = 3,
    }
}
