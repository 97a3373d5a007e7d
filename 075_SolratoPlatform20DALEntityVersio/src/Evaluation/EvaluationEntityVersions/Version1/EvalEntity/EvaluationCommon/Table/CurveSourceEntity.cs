/*
 * An abstract base with no members for table column sources; it lets ColumnsEntity hold every
 * source kind in one typed list.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
    }
}
