/*
 * Fourteen plot variables valued 0 to 13 from CurveId to Markers; reordering them changes the
 * number behind each moved member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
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
        Markers,
    }
}
