using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource
{
    // This class indicates that the curve point should be retrived from the
    // measurements exported from the Solrato instrument since the measurement Kit
    // can contain more than one of these values.
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {

    }
}
