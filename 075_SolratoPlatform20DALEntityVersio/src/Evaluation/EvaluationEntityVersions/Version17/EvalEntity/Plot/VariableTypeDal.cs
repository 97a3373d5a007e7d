/*
 * Fourteen plot variables numbered 0 to 13; CurveId, RunNumber and CycleId match
 * GeneralVariableTypeDal at 0 to 2, but Channel is 8 here, not 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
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
