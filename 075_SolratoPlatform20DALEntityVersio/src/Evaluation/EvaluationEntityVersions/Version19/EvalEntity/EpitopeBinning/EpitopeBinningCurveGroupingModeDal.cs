namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Implicit numbering; the default value is Default.
    /// </summary>
    public enum EpitopeBinningCurveGroupingModeDal
    {
        /// <summary>
        /// Recording result file based grouping
        /// </summary>
        Default,
        /// <summary>
        /// Group markers can be set by the user
        /// </summary>
        AllCurves
    }
}
