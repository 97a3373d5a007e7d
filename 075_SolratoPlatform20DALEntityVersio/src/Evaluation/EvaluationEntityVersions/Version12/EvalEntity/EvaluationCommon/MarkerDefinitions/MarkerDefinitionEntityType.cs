/*
 * Sorts marker definitions into curve markers, curve group markers, and global or local curve
 * exclusions.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker = 0,
        CurveGroupMarker = 1,
        ExcludeCurveGlobal = 2,
        ExcludeCurveLocal = 3
    }
}
