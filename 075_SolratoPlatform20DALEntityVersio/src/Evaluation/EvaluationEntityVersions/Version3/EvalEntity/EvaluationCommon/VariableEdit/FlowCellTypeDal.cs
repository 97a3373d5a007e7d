/*
 * Three flow cell choices: One 0, Two 1, TwoSubtractedWithOne 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
{
    public enum FlowCellTypeDal
    {
        One,
        Two,
        TwoSubtractedWithOne
    }
}
