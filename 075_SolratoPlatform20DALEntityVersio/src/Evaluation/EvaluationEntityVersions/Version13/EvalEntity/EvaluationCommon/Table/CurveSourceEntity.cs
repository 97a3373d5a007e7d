/*
 * Abstract, empty root for table column sources.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
    }
}
