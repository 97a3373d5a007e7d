/*
 * Empty abstract base class that types the column lists of tables.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
    }
}
