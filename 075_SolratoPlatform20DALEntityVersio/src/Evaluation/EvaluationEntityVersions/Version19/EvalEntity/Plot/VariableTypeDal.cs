/*
 * Lists plot variable kinds: fourteen members numbered 0 to 13 in declaration order. CurveId, at
 * 0, is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public enum VariableTypeDal
    {
        CurveId,
        RunNumber,
        CycleId,
        Ligand,
        AnalysisStepPurpose,
        InjectionType,
        ControlType,
        InjectMetadata,
        Channel,
        Type,
        Solution,
        Concentration,
        Excluded,
        Markers
    }
}
