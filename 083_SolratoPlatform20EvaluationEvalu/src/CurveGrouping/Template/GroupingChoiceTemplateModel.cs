/*
 * Template form of one grouping choice: which choice type it is and whether it is included.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class GroupingChoiceTemplateModel
	{
		public GroupingChoiceType ChoiceType { get; set; }

		public bool IsIncluded { get; set; }
	}
}
