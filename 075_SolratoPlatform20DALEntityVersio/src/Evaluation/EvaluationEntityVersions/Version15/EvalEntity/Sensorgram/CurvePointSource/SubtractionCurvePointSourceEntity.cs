namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     Contains information about the sensorgram curve point source.
    /// </summary>
    public class SubtractionCurvePointSourceEntity : CurveSourceEntity
    {
    }
}
