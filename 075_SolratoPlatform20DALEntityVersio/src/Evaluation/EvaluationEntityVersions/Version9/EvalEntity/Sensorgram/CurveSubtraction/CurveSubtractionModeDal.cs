namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurveSubtraction
{
    /// <summary>
    /// Defines the type of curve subtraction.
    /// </summary>
    public enum CurveSubtractionModeDal
    {
        /// <summary>Use no blank reference curve subtraction.</summary>
        NoSubtraction,
        /// <summary>Use a blank sensorgram defined by a cycle from one of the runs.</summary>
        SubtractBlankDefinition,
        /// <summary>Use another cycle of the same sensorgram for blank reference subtraction.</summary>
        SubtractCycle
    }
}
