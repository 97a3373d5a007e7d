/*
 * Converts curve point sources to and from persisted entities for the sensorgram table. Formula
 * point sources go through this class's FormulaPointSourceEntityMapper, and every other kind is
 * passed on to CommonCurvePointSourceEntityMapper.Default.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table
{
  public class SensorgramCurvePointSourceEntityMapper : ICurvePointSourceEntityMapper
  {
    public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }

    public SensorgramCurvePointSourceEntityMapper()
    {
      // The formula mapper is created once per instance and exposed read-only. It is built with
      // this sensorgram mapper, not the common default.
      FormulaPointSourceEntityMapper = new FormulaPointSourceEntityMapper(this);
    }

    public CurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource)
    {
      // Type patterns decide the routing: a FormulaPointSource goes to the formula mapper, and
      // anything else, including null, falls through to the common mapper.
      if (curvePointSource is FormulaPointSource formulaPointSource)
        return FormulaPointSourceEntityMapper.CreateFormulaPointSourceEntity(formulaPointSource);
      return CommonCurvePointSourceEntityMapper.Default.EntityFromSource(curvePointSource);
    }

    public ICurvePointSource SourceFromEntity(CurveSourceEntity curveSourceEntity)
    {
      if (curveSourceEntity is FormulaPointSourceEntity formulaPointSourceEntity)
      {
        // The entity's variable table is rebuilt first because the FormulaPointSource constructor
        // needs it along with the entity.
        var varTable = FormulaPointSourceEntityMapper.CreateVariableTable(formulaPointSourceEntity.VariableTable);
        return new FormulaPointSource(formulaPointSourceEntity, varTable);
      }
      return CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(curveSourceEntity);
    }
  }
}
