namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Evaluation status of EvaluationItem, ReportPoint and ReportPointGroup
    /// </summary>
    public enum EvaluationState : byte
    {
        /// <summary>
        /// State of entity unavailable
        /// </summary>
        None
    }
}
