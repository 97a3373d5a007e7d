/*
 * Marker kinds coded 0 to 3; codes 2 and 3 are the global and local exclusions.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker = 0,
        CurveGroupMarker = 1,
        ExcludeCurveGlobal = 2,
        ExcludeCurveLocal = 3
    }
}
