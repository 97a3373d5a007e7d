/*
 * Five sensorgram types; None is 0, so it is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums
{
    public enum SensorgramTypeDal
    {
        None,
        Act,
        Ref,
        RefSub,
        Corr
    }
}
