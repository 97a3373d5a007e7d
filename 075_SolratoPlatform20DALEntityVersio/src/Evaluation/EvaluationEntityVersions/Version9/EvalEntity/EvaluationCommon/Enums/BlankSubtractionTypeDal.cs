/*
 * Which blank is subtracted: the nearest, the average of the nearest, the preceding or the
 * following one. Nearest is value 0 and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,

        AverageNearest,

        Preceding,

        Following
    }
}
