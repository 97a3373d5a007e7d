/*
 * Variable edit kinds, from Solution at 0 to Dilution at 7; editing and adding user-defined
 * variables are separate members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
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
