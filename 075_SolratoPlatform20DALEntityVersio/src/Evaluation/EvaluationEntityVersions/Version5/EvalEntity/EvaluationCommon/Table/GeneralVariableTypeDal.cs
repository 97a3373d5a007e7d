/*
 * General curve variables a table can show, such as curve, run and cycle identifiers, step
 * purpose, channel, temperature, markers and immobilized ligand.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table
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
    }
}
