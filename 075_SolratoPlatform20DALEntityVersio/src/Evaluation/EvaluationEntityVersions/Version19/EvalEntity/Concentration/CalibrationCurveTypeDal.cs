namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    /// <summary>
    /// Implicit numbering; the default value is Preceding.
    /// </summary>
    public enum CalibrationCurveTypeDal
    {
        /// <summary>
        /// Calculate concentration using preceding calibration run curve
        /// </summary>
        Preceding,
        /// <summary>
        /// Calculate concentration using calibration curve which results in average calculated concentration
        /// </summary>
        Average,
        /// <summary>
        /// Fit the calibration runs using a polynomial
        /// </summary>
        Trends
    }
}
