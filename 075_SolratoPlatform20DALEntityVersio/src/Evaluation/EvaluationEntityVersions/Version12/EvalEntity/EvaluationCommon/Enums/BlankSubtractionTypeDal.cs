/*
 * Chooses which blank to subtract: nearest, average of nearest, preceding or following.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest = 0,
        AverageNearest = 1,
        Preceding = 2,
        Following = 3
    }
}
