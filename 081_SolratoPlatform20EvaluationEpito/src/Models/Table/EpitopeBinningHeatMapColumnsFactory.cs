/*
 * Wraps each given source in a Custom-group column model whose entity comes from
 * EpitopeBinningTableEntityCreator.HeatMapEntityFor.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
	public static class EpitopeBinningHeatMapColumnsFactory
	{
		public static IReadOnlyCollection<CurveSourceColumnModel> CreateForHeatMap(
			IReadOnlyCollection<ICurvePointSource> curvePointSources)
		{
			// The input order is kept, and the list is built right away, so the returned
			// collection does not re-run the projection.
			return curvePointSources.Select(s => new CurveSourceColumnModel(EpitopeBinningTableEntityCreator.HeatMapEntityFor(s), ColumnGroupType.Custom, s)).ToList().AsReadOnly();
		}
	}
}
