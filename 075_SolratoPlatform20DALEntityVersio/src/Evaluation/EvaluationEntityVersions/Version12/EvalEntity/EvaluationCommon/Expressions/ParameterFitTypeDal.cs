/*
 * Marks an expression parameter as fitted or held constant.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
{
    public enum ParameterFitTypeDal
    {
        Fit = 0,
        Constant = 1,
    }
}
