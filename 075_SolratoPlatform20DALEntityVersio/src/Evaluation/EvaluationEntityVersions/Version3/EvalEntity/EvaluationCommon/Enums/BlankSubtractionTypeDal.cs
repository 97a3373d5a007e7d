/*
 * Four blank subtraction types valued Nearest 0, AverageNearest 1, Preceding 2, Following 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }}
