/*
 * General table variables with explicit codes, from CurveId at 0 to ImmobilizedLigandLevel at 12;
 * ImmobilizedLigand and its level sit next to each other at 11 and 12.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table
{
    public enum GeneralVariableTypeDal
    {
        CurveId = 0,
        RunNumber = 1,
        CycleId = 2,
        AnalysisStepPurpose = 3,
        AnalysisStepName = 4,
        Channel = 5,
        FlowCell = 6,
        Type = 7,
        Temperature = 8,
        Excluded = 9,
        Markers = 10,
        ImmobilizedLigand = 11,
        ImmobilizedLigandLevel = 12
    }
}
