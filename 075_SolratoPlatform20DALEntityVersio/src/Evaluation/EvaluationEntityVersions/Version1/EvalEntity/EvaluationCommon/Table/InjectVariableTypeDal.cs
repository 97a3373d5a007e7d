/*
 * Injection table variables with explicit codes, from Solution at 0 to MixRatio at 11; the
 * PreAnalyte entries sit at 7 and 8 and the mix entries at 10 and 11.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table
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
        MixRatio = 11
    }
}
