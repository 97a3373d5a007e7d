/*
 * Holds the grouping choices a template carries, as produced by GroupingTemplateMapper.MapToModel.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class GroupingTemplateModel
	{
		public IEnumerable<GroupingChoiceTemplateModel> GroupingChoices { get; set; }
	}
}
