namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram
{
    /// <summary>
    /// Describes which curves belong together in a group.
    /// </summary>
    public enum SensorgramCurveGroupingModeDal
    {
        /// <summary>The curves are grouped by the channel they were measured on.</summary>
        Channel,
        /// <summary>The curves are grouped by their corresponding cycles.</summary>
        Cycle,
        /// <summary>All curves are grouped.</summary>
        None,
        /// <summary>The curves are grouped by a user defined property.</summary>
        Custom
    }
}
