/*
 * Distinguishes markers on one curve or a curve group from global and local curve exclusions.
 * CurveMarker is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker = 0,
        CurveGroupMarker = 1,
        ExcludeCurveGlobal = 2,
        ExcludeCurveLocal = 3,
    }
}
