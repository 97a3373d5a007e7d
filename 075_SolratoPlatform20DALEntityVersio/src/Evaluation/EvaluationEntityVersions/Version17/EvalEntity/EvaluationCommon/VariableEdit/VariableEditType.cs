/*
 * Eight editable variable kinds numbered 0 to 7; Solution is 0, and UserDefined (3) is a separate
 * member from AddedUserDefined (4).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution,
        Concentration,
        MolecularWeight,
        UserDefined,
        AddedUserDefined,
        ControlType,
        MixSolution,
        Dilution,
    }
}
