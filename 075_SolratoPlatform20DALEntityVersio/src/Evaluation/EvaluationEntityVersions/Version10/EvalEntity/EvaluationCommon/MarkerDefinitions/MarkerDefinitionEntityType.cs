/*
 * Kinds of marker definition, covering curve and curve-group markers and global or local curve
 * exclusion. CurveMarker is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal
    }
}
