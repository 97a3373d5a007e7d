/*
 * Formula-based curve source: a named formula with unit, variable bindings to other curve sources,
 * a sort order and variable names.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource
{
	public class FormulaPointSourceEntity : CurveSourceEntity
	{
		public string Name { get; set; }
		public string Formula { get; set; }

		public string Unit { get; set; }

		public bool UseAllCurves { get; set; }

		/// <summary>
		/// Values are themselves CurveSourceEntity, so a variable can bind to any source, including
		/// another formula source; none of the three collections is created here, so each stays
		/// null until assigned.
		/// </summary>
		public Dictionary<string, CurveSourceEntity> VariableTable { get; set; }

		public List<SortOrderEntity> SortOrder { get; set; }

		public List<string> FormulaVariableNames { get; set; }
	}
}
