/*
 * Names injection variables such as solution, concentration, contact and dissociation times, mix
 * and dilution, with fixed integers from Solution at 0 to Dilution at 13.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table
{
    public enum InjectVariableTypeDal
    {
        Solution = 0,
        Concentration = 1,
        InjectionType = 2,
        ControlType = 3,
        MolecularWeight = 4,
        ContactTime = 5,
        DissociationTime = 6,
        PreAnalyteSolution = 7,
        PreAnalyteContactTime = 8,
        SckConcentration = 9,
        MixSolution = 10,
        MixRatio = 11,
        FlowRate = 12,
        Dilution = 13
    }
}
