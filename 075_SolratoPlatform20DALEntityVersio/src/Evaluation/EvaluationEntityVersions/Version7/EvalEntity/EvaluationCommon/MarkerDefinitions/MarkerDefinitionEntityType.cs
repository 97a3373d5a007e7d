namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// Specify marker type 
    /// </summary>
    public enum MarkerDefinitionEntityType
    {
        /// <summary>
        /// Specifies curve marker type
        /// </summary>
        CurveMarker = 0,

        /// <summary>
        /// Specifies curve group marker type
        /// </summary>
        CurveGroupMarker = 1,

        /// <summary>
        /// The values are explicit, so the two exclude kinds stay 2 and 3 even if members are
        /// reordered.
        /// </summary>
        ExcludeCurveGlobal = 2,

        ExcludeCurveLocal = 3
    };
}
