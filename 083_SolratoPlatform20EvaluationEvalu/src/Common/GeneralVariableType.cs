/*
 * Lists general per-curve variable kinds, from curve id and run number through channel,
 * temperature and immobilized ligand data. Values are implicit, running from 0 (CurveId) to 13.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public enum GeneralVariableType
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
