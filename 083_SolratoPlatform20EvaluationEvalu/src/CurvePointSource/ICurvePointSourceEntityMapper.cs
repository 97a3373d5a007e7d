/*
 * Converts curve point sources into stored curve source entities and back again. It also exposes
 * the separate mapper used for formula point sources.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    public interface ICurvePointSourceEntityMapper
    {
        CurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource);
        ICurvePointSource SourceFromEntity(CurveSourceEntity curveSourceEntity);
        IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }
    }
}
