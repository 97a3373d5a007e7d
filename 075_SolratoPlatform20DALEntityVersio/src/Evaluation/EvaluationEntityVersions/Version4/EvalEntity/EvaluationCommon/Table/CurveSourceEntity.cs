/*
 * Abstract root for table column and sort sources; it holds no data.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
        protected CurveSourceEntity()
        {
        }
    }
}
