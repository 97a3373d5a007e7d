/*
 * Abstract base for table column and sort sources; it holds no data of its own.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
        protected CurveSourceEntity()
        { }
    }
}
