/*
 * Editable variable kinds coded 0 to 5; ControlType, at 5, follows the two user-defined kinds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution = 0,
        Concentration = 1,
        MolecularWeight = 2,
        UserDefined = 3,
        AddedUserDefined = 4,
        ControlType = 5
    }
}
