/*
 * Plot variables, from curve, run and cycle identifiers through ligand, injection and control
 * type, channel and solution, to concentration, exclusion and markers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot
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
