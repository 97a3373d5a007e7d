/*
 * General table variables, from CurveId 0 through ImmobilizedLigandMolecularWeight 13; the values
 * are implicit, so only appending keeps the existing numbers stable.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    public enum GeneralVariableTypeDal
    {
        CurveId,
        RunNumber,
        CycleId,
        AnalysisStepPurpose,
        AnalysisStepName,
        Channel,
        FlowCell,
        Type,
        Temperature,
        Excluded,
        Markers,
        ImmobilizedLigand,
        ImmobilizedLigandLevel,
        ImmobilizedLigandMolecularWeight
    }
}
