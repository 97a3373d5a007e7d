/*
 * Names the injection variables a table can show, from Solution at 0 to MixRatio at 11.
 * Concentration is 1 here but 11 in VariableTypeDal, so values do not carry over between the two.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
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
    }
}
