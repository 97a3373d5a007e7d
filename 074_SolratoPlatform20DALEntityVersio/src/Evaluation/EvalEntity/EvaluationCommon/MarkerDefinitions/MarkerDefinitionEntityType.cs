namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// Each of these will correspond to a type of marker definition entity.<br/>
    /// The naming convention differs from the curve marker hierarchy entities (appending Marker to each item).<br/>
    /// This is by design due to the limitation between the ACM and the DAL, also taking marker hierarchy into consideration.<br/>
    /// </summary>
    public enum MarkerDefinitionEntityType
    {
        // This is also used for IntervalMarkerEntity. We don't keep them separated since setting EntityType = IntervalMarkerEntity breaks stuff.
        CurveMarker,
        /// <summary>
        /// Stored by number; keep the order because CurveMarker also covers interval markers.
        /// </summary>
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal
    }
}
