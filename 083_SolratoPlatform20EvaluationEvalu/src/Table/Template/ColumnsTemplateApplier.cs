using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
	public static class ColumnsTemplateApplier
	{
		/// <summary>
		/// Columns are assigned before sorting because each sort source is resolved with ColumnFrom
		/// against the current columns.
		/// </summary>
		public static void Apply(ColumnsTemplateModel templateModel, IColumnsProvider evaluationModel, CurveSourceTemplateMapper mapper)
		{
			var newColumns = templateModel.Columns.Cast<CurveSourceTemplateModel>().Select(mapper.MapToEntity);
			evaluationModel.AssignCurrentColumns(newColumns);
			// The sort order is materialized here, so ColumnFrom and the mapping run once
			// against the columns assigned above.
			evaluationModel.SortOrder = templateModel.SortOrder.Select(sort => new TableSorting(evaluationModel.ColumnFrom(mapper.MapToEntity(sort.Source)), sort.Inverted)).ToList();
		}
	}
}
