/*
 * Sensorgram types coded 0 to 4; None, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum SensorgramTypeDal
 
    {
        None = 0,
        Act = 1,
        Ref = 2,
        RefSub = 3,
        Corr = 4
    }
}
