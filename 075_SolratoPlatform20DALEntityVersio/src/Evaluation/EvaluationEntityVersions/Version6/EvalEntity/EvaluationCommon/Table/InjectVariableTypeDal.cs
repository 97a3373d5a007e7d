/*
 * Injection-level variables a table can show, such as solution, concentration, injection and
 * control type, contact and dissociation times, mix ratio and flow rate.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table
{
    public enum InjectVariableTypeDal
    {
        Solution,
        Concentration,
        InjectionType,
        ControlType,
        MolecularWeight,
        ContactTime,
        DissociationTime,
        PreAnalyteSolution,
        PreAnalyteContactTime,
        SckConcentration,
        MixSolution,
        MixRatio,
        FlowRate,
    }
}
