/*
 * Builds the readable name of a template grouping choice for log messages. For choices tied to an
 * injection, it asks the selectable-injections template which injection is selected for that
 * grouping type. It then passes that injection's type and index to GroupingChoiceTypeDisplayNames,
 * adding the variable key for user-defined variables. Choices of neither kind are named by
 * ChoiceType alone.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	internal static class GroupingTemplateHelpers
	{
		public static string GetDisplayName(GroupingChoiceTemplateModel groupingChoice, ISelectableInjectionsTemplate selectableInjections)
		{
			if (groupingChoice is UserDefinedVariableGroupingChoiceTemplateModel userDefinedVariableGroupingChoice)
			{
				return GroupingChoiceTypeDisplayNames.ToDisplayName(
					GetInjectionTypeAndIndexModel(userDefinedVariableGroupingChoice.InjectionGroupingType, selectableInjections),
					userDefinedVariableGroupingChoice.UserDefinedVariableKey,
					groupingChoice.ChoiceType);
			}

			if (groupingChoice is InjectionGroupingChoiceTemplateModel injectionGroupingChoice)
			{
				return GroupingChoiceTypeDisplayNames.ToDisplayName(
					GetInjectionTypeAndIndexModel(injectionGroupingChoice.InjectionGroupingType, selectableInjections),
					groupingChoice.ChoiceType);
			}

			return GroupingChoiceTypeDisplayNames.ToDisplayName(groupingChoice.ChoiceType);
		}

		private static InjectionTypeAndIndexModel GetInjectionTypeAndIndexModel(
			InjectionGroupingType injectionGroupingType,
			ISelectableInjectionsTemplate selectableInjections)
		{
			var templateModel = GetInjectionTypeAndIndexTemplateModel(injectionGroupingType, selectableInjections);
			// Only the injection type and index are carried into the display model; the other
			// members of the returned template model are not used.
			return new InjectionTypeAndIndexModel(templateModel.InjectionType, templateModel.Index);
		}

		private static InjectionTypeAndIndexAndSubInjectionTemplateModel GetInjectionTypeAndIndexTemplateModel(
			InjectionGroupingType injectionGroupingType,
			ISelectableInjectionsTemplate selectableInjections)
		{
			// MapByName converts the enum by member name, so this lookup needs each
			// InjectionGroupingType value to have a same-named AssignableInjectionType member.
			return selectableInjections.SelectedInjection(EnumConverter.MapByName<AssignableInjectionType>(injectionGroupingType));
		}
	}
}
