/*
 * Four marker definition kinds: two marker kinds at 0 and 1, then two exclusion kinds at 2 and 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal
    }
}
