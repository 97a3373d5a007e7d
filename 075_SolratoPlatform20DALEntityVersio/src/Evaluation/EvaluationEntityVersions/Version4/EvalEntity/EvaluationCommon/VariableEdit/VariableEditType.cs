/*
 * Tells which variable an edit targets. ControlType sits at 5, after UserDefined at 3 and
 * AddedUserDefined at 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum VariableEditType
    {
        Solution = 0,
        Concentration = 1,
        MolecularWeight = 2,
        UserDefined = 3,
        AddedUserDefined = 4,
        ControlType = 5,
    }
}
