/*
 * Kinds of variable that can be edited, including user-defined ones. Declaration order gives the
 * values 0 to 6.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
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
