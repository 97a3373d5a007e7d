/*
 * Copies the grouping choices saved in a template onto a live grouping model. Only the enabled
 * choices of the evaluation model can receive settings. Each template choice is matched to the
 * first such choice of the same kind with the same choice type, and the pair is passed to
 * GroupingChoiceTemplateApplier.Apply. A template choice with no match is skipped. If it is marked
 * as included, the logger records it as unavailable, using a display name built by
 * GroupingTemplateHelpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public static class GroupingTemplateApplier
	{
		public static void Apply(
			GroupingTemplateModel templateModel,
			Models.GroupingModel evaluationModel,
			ISelectableInjectionsTemplate selectableInjections,
			IEvaluationTemplateLogger logger)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException(nameof(templateModel));
			}

			if (evaluationModel == null)
			{
				throw new ArgumentNullException(nameof(evaluationModel));
			}

			if (selectableInjections == null)
			{
				throw new ArgumentNullException(nameof(selectableInjections));
			}

			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			// Disabled choices are filtered out here, so a template choice that only matches a
			// disabled one takes the "not available" branch. ToList runs the filter once instead
			// of once per template choice.
			var availableChoices = evaluationModel.GroupingChoices.Where(c => c.IsEnabled).ToList();
			foreach (var templateChoice in templateModel.GroupingChoices)
			{
				var evaluationChoice = FirstOrDefault(availableChoices, templateChoice);
				if (evaluationChoice == null)
				{
					// The current grouping doesn't allow for this kind of grouping, which means that the choice
					// cannot be applied. If the choice was explicitly included in the template by the user, that
					// choice should be mentioned in the log.
					if (templateChoice.IsIncluded)
					{
						var injectionHeader = GroupingTemplateHelpers.GetDisplayName(templateChoice, selectableInjections);
						logger.Add(EvaluationTemplateMessageType.GroupingNotAvailable, injectionHeader);
					}
				}
				else
				{
					// A match was found, so the choice-level applier copies the template's
					// settings onto it and logs its own problems.
					GroupingChoiceTemplateApplier.Apply(templateChoice, evaluationChoice, logger);
				}
			}
		}

		/// <summary>
		/// Returns null when nothing matches. A user-defined-variable template matches only
		/// user-defined-variable choices. An injection template matches only injection choices. Any
		/// other template falls through to a plain ChoiceType comparison against every candidate.
		/// </summary>
		private static GroupingChoiceModel FirstOrDefault(IEnumerable<GroupingChoiceModel> evaluationChoiceModels, GroupingChoiceTemplateModel templateChoiceModel)
		{
			if (templateChoiceModel is UserDefinedVariableGroupingChoiceTemplateModel userDefinedVariableTemplateChoiceModel)
			{
				// OfType narrows the candidates to the subtype, so the typed Equals overload below
				// is the one bound.
				return evaluationChoiceModels.OfType<UserDefinedVariableGroupingChoiceModel>().FirstOrDefault(i => Equals(i, userDefinedVariableTemplateChoiceModel));
			}

			if (templateChoiceModel is InjectionGroupingChoiceTemplateModel injectionTemplateChoiceModel)
			{
				return evaluationChoiceModels.OfType<InjectionGroupingChoiceModel>().FirstOrDefault(i => Equals(i, injectionTemplateChoiceModel));
			}

			// Both arguments have their base static types here, so the base overload is bound and
			// only ChoiceType is compared.
			return evaluationChoiceModels.FirstOrDefault(i => Equals(i, templateChoiceModel));
		}

		private static bool Equals(UserDefinedVariableGroupingChoiceModel evaluationModel, UserDefinedVariableGroupingChoiceTemplateModel templateModel)
		{
			// The key comparison is ordinal, so keys that differ only in case, such as "Temp" and
			// "temp", do not match.
			return
				evaluationModel.InjectionGroupingType == templateModel.InjectionGroupingType &&
				evaluationModel.ChoiceType == templateModel.ChoiceType &&
				string.Equals(evaluationModel.UserDefinedVariableKey, templateModel.UserDefinedVariableKey, StringComparison.Ordinal);
		}

		private static bool Equals(InjectionGroupingChoiceModel evaluationModel, InjectionGroupingChoiceTemplateModel templateModel)
		{
			return
				evaluationModel.InjectionGroupingType == templateModel.InjectionGroupingType &&
				evaluationModel.ChoiceType == templateModel.ChoiceType;
		}

		private static bool Equals(GroupingChoiceModel evaluationModel, GroupingChoiceTemplateModel templateModel)
		{
			return evaluationModel.ChoiceType == templateModel.ChoiceType;
		}
	}
}
