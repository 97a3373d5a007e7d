/*
 * Names the kinds of variable that can be edited, including user-defined ones, from Solution at 0
 * to Dilution at 7.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution = 0,
        Concentration = 1,
        MolecularWeight = 2,
        UserDefined = 3,
        AddedUserDefined = 4,
        ControlType = 5,
        MixSolution = 6,
        Dilution = 7
    }
}
