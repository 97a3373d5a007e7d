/*
 * Template form of a grouping choice tied to an injection. GroupingTemplateApplier matches it on
 * InjectionGroupingType and ChoiceType.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class InjectionGroupingChoiceTemplateModel : GroupingChoiceTemplateModel
	{
		public InjectionGroupingType InjectionGroupingType { get; set; }
	}
}
