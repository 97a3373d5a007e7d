/*
 * Thirteen general table variables valued 0 to 12; CurveId is the zero default and
 * ImmobilizedLigandLevel is last. Appending new members keeps earlier numbers stable.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table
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
        ImmobilizedLigandLevel
    }
}
