/*
 * Holds a template's column sources and sort entries in two get-only lists, created empty so
 * callers can append without null checks.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
	public class ColumnsTemplateModel
	{
		public List<object> Columns { get; }
		public List<SortOrderTemplateModel> SortOrder { get; }

		public ColumnsTemplateModel()
		{
			Columns = new List<object>();
			SortOrder = new List<SortOrderTemplateModel>();
		}
	}
}
