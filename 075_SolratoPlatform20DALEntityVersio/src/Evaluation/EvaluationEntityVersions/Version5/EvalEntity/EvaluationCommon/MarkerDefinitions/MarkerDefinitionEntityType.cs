/*
 * Marker kinds: on a curve, on a curve group, or excluding a curve globally or locally.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal,
    }
}
