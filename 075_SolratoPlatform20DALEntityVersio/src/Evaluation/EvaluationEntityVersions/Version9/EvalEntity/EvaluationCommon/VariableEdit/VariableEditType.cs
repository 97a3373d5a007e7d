/*
 * Kinds of editable variable, including user-defined and added user-defined ones. Values run 0 to
 * 6 in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution,
        Concentration,
        MolecularWeight,
        UserDefined,
        AddedUserDefined,
        ControlType,
        MixSolution
    }
}
