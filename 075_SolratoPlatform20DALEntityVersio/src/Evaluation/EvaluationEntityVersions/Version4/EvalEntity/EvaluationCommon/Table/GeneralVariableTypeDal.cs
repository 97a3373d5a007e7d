/*
 * Names the general per-curve variables a table can show, 0 to 12 with no gaps. The numbers differ
 * from VariableTypeDal in Plot, where Channel is 8 rather than 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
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
        ImmobilizedLigandLevel = 12,
    }
}
