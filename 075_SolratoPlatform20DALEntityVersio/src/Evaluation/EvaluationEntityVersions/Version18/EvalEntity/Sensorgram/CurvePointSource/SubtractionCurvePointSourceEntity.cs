using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram.CurvePointSource
{
    /// <summary>
    /// Dft version changed.
    /// </summary>
    public class SubtractionCurvePointSourceEntity : CurveSourceEntity
    {
    }
}
