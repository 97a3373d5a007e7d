namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerDefinitions
{
    /// <summary>
    /// Member values follow declaration order; CurveMarker is 0.
    /// </summary>
    public enum MarkerDefinitionEntityType
    {
        CurveMarker,
        CurveGroupMarker,
        ExcludeCurveGlobal, // for _sck.txt files
        ExcludeCurveLocal, // for _sck_cut.txt and _kin_cut.txt files
    }
}
