/*
 * Chooses how sensorgram curves are grouped; None is 2, so the zero value of an unset field is
 * Channel.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel = 0,
        Cycle = 1,
        None = 2,
        Custom = 3
    }
}
