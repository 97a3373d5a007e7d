/*
 * Blank choice for subtraction: nearest, average of nearest, preceding or following.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal 
    { 
        Nearest, AverageNearest, Preceding, Following
    }
}
