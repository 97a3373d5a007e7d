using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveGrouping
{
	/// <summary>
	/// Decides whether an injection grouping choice is greyed out because the injections it would
	/// compare coincide for epitope binning.
	/// </summary>
	public class EpitopeBinningInjectionGroupingChoiceDisablingDeterminator : InjectionGroupingChoiceDisablingDeterminatorBase
	{
		public override bool IsInjectionGroupingChoiceSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
		{
			return IsEpitopeBinningInjectionSubjectForDisabling(groupingChoices, assignableInjections, injectionGroupingChoice);
		}

		private static bool IsEpitopeBinningInjectionSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
		{
			// With antibody capturing, the choice is disabled when a competing grouping type is
			// also offered and the two compared injections are the same one.
			if (injectionGroupingChoice.InjectionGroupingType == DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithAntibodyCapturing)
			{
				// Only applies when choices of both grouping types exist for this choice type;
				// with just one type there is nothing to fall back to.
				if (HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithAntibodyCapturing,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithoutAntibodyCapturing)
						&& assignableInjections.AssignedInjection(AssignableInjectionType.Variable).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.Buffer)))
				{
					return true;
				}

				// Same rule for the regeneration variant, where the variable injection is compared
				// against the secondary buffer instead of the buffer.
				if (HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithAntibodyCapturing,
														DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.RegenerationVariableVsSecondaryBufferWithoutAntibodyCapturing)
						&& assignableInjections.AssignedInjection(AssignableInjectionType.Variable).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.SecondaryBuffer)))
				{
					return true;
				}
			}

			// Without antibody capturing, the buffer and secondary buffer must differ, or this
			// choice duplicates the regeneration grouping.
			if (injectionGroupingChoice.InjectionGroupingType == DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithoutAntibodyCapturing
				&& HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, injectionGroupingChoice.ChoiceType,
													DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.VariableVsBufferWithoutAntibodyCapturing,
													DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingType.RegenerationVariableVsSecondaryBufferWithoutAntibodyCapturing)
				&& assignableInjections.AssignedInjection(AssignableInjectionType.Buffer).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.SecondaryBuffer)))
			{
				return true;
			}

			// Checked last, so the named sub-injection rule in the base class only decides when
			// none of the binning-specific rules applied.
			if (IsNamedSubInjectionSubjectForDisabling(assignableInjections, injectionGroupingChoice))
			{
				return true;
			}

			return false;
		}
	}
}
