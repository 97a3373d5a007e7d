/*
 * Four kinds of marker definition: curve, curve group, and global or local curve exclusion.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal,
        ExcludeCurveLocal
    }
}
