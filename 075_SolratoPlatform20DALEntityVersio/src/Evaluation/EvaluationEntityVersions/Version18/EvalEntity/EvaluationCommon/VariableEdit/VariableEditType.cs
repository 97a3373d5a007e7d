/*
 * Kinds of variable edit numbered from 0, Solution being the default; UserDefined and
 * AddedUserDefined are separate values 3 and 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit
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
