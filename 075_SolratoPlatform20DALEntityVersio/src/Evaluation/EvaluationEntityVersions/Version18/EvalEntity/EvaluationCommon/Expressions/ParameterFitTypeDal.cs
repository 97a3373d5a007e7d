/*
 * How a parameter is treated in a fit: FitLocal (0, the default), FitGlobal or Constant.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public enum ParameterFitTypeDal
    {
        FitLocal,
        FitGlobal,
        Constant
    }
}
