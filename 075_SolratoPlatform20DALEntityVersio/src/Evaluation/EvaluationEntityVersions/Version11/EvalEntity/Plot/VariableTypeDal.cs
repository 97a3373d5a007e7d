/*
 * Names plot variables, including injection metadata, solution and concentration, from CurveId at
 * 0 to Markers at 13.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum VariableTypeDal
    {
        CurveId = 0,
        RunNumber = 1,
        CycleId = 2,
        Ligand = 3,
        AnalysisStepPurpose = 4,
        InjectionType = 5,
        ControlType = 6,
        InjectMetadata = 7,
        Channel = 8,
        Type = 9,
        Solution = 10,
        Concentration = 11,
        Excluded = 12,
        Markers = 13
    }
}
