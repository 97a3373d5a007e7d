/*
 * Editable variable kinds, Solution 0 to Dilution 7; AddedUserDefined is listed separately from
 * UserDefined.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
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
        Dilution
    }
}
