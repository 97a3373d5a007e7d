/*
 * Lists sensorgram curve grouping modes; None is 2, so an unset field reads as Channel.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom
    }
}
