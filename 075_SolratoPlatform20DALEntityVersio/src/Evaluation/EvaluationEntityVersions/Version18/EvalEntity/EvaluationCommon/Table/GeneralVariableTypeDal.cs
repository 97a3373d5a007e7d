/*
 * General table variable kinds numbered implicitly from 0, so CurveId is the default and each
 * later number depends on declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table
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
        /// <summary>
        ///     Markers or combined to a list of markers
        /// </summary>
        Markers,
        /// <summary>
        /// Takes 11 by position, directly after Markers at 10.
        /// </summary>
        ImmobilizedLigand,
        ImmobilizedLigandLevel,
        ImmobilizedLigandMolecularWeight
    }
}
