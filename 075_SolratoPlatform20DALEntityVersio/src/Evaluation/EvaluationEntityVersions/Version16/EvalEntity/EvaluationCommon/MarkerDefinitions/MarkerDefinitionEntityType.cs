/*
 * Lists marker definition kinds with explicit numbers 0 to 3, so reordering the lines keeps each
 * value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker = 0,
        CurveGroupMarker = 1,
        ExcludeCurveGlobal = 2,
        ExcludeCurveLocal = 3
    }
}
