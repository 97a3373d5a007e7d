namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Assembly level enum to be used in evaluation commands.
    /// </summary>
    public enum InjectionEvent
    {
        /// <summary>
        /// Corresponds to the start event of the inject.
        /// </summary>
        Start,

        /// <summary>
        /// Corresponds to the end event of the inject.
        /// </summary>
        End,

        /// <summary>
        ///  Corresponds to the end of dissociation.
        /// </summary>
        DissociationEnd
    }
}
