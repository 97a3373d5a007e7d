/*
 * Curve source computed from a formula. It stores a name, the formula text and a unit, a flag for
 * using all curves, a dictionary from string keys to the curve sources that feed it, a sort order
 * and the formula's variable names.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource
{
	public class FormulaPointSourceEntity : CurveSourceEntity
	{
		public string Name { get; set; }
		public string Formula { get; set; }
		public string Unit { get; set; }
		public bool UseAllCurves { get; set; }
		public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }
		public List<SortOrderEntity> SortOrder { get; set; }
		public List<string> FormulaVariableNames { get; set; }
	}
}
