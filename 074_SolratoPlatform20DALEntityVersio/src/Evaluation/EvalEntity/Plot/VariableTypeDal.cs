/*
 * Lists the variables a plot can use; the members take the values 0 to 13 in declaration order, so
 * inserting one shifts every later value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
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
