/*
 * Decides whether an epitope binning injection grouping choice should be disabled. The public
 * override hands off to a private static check. That check compares the assigned injections
 * pairwise: primary antibody against secondary antibody, primary antibody against antigen, and
 * secondary antibody against antigen. A pair only counts when both grouping types are offered for
 * the choice's ChoiceType. If no pair matches, the inherited named sub-injection rule decides.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveGrouping
{
	public class EpitopeBinningInjectionGroupingChoiceDisablingDeterminator : InjectionGroupingChoiceDisablingDeterminatorBase
	{
		/// <summary>
		/// Delegates to the static check below; true marks the choice for disabling and false
		/// leaves it enabled.
		/// </summary>
		public override bool IsInjectionGroupingChoiceSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
		{
			return IsEpitopeBinningInjectionSubjectForDisabling(groupingChoices, assignableInjections, injectionGroupingChoice);
		}

		/// <summary>
		/// Rules are tried in a fixed order, and the first one that holds returns true. For
		/// example, if the same injection is assigned as both primary and secondary antibody and
		/// both types are offered, only the primary antibody choice is disabled. The secondary
		/// antibody choice is judged against the antigen alone.
		/// </summary>
		private static bool IsEpitopeBinningInjectionSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
		{
			// A first antibody choice is disabled when a competing grouping type is
			// also offered and the two compared injections are the same one.
			if (injectionGroupingChoice.InjectionGroupingType == DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.PrimaryAntibodyInjection)
			{
				// Both conditions must hold: equal injections disable nothing when the competing
				// grouping type is not offered for this ChoiceType.
				if (HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.PrimaryAntibodyInjection,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.SecondaryAntibodyInjection)
						&& assignableInjections.AssignedInjection(AssignableInjectionType.PrimaryAntibodyInjection).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.SecondaryAntibodyInjection)))
				{
					return true;
				}

				// Same rule for the antigen, where the first antibody injection is compared
				// against the antigen injection instead of the second antibody.
				if (HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.PrimaryAntibodyInjection,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.AntigenInjection)
						&& assignableInjections.AssignedInjection(AssignableInjectionType.PrimaryAntibodyInjection).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.AntigenInjection)))
				{
					return true;
				}
			}

			// The second antibody and antigen injections must differ, or this
			// choice duplicates the antigen grouping.
			if (injectionGroupingChoice.InjectionGroupingType == DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.SecondaryAntibodyInjection
				&& HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
													DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.SecondaryAntibodyInjection,
													DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.AntigenInjection)
				&& assignableInjections.AssignedInjection(AssignableInjectionType.SecondaryAntibodyInjection).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.AntigenInjection)))
			{
				return true;
			}

			// Choices that no rule above caught still reach this inherited rule, and antigen
			// choices reach only this rule.
			if (IsNamedSubInjectionSubjectForDisabling(assignableInjections, injectionGroupingChoice))
			{
				return true;
			}

			return false;
		}
	}
}
