/*
 * Copies a template's inclusion flag onto one grouping choice of an evaluation. All three
 * arguments must be non-null, and the template and the evaluation choice must have the same choice
 * type, or the method throws before anything changes.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	internal static class GroupingChoiceTemplateApplier
	{
		public static void Apply(GroupingChoiceTemplateModel templateModel, GroupingChoiceModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException(nameof(templateModel));
			}
			if (evaluationModel == null)
			{
				throw new ArgumentNullException(nameof(evaluationModel));
			}
			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			// A template for one choice type must not be applied to another. A mismatch throws
			// instead of copying the flag onto an unrelated choice.
			if (!Equals(templateModel.ChoiceType, evaluationModel.ChoiceType))
			{
				throw new InvalidOperationException("Choice types do not match.");
			}

			// Only IsIncluded is copied. The template's injection type and variable key are not
			// applied here.
			evaluationModel.IsIncluded = templateModel.IsIncluded;
		}
	}
}
