/*
 * Decides whether an injection grouping choice should be disabled. A variable-injection choice is
 * disabled when the list also holds both variable and response choices of its choice type and the
 * two assignable slots hold equal injections. Otherwise the base-class sub-injection check
 * decides. The collection, the injections and the choice are only read, never changed.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator
{
    public class InjectionGroupingChoiceDisablingDeterminator : InjectionGroupingChoiceDisablingDeterminatorBase
    {
        /// <summary>
        /// Entry point from the interface; the whole decision is delegated to the private check
        /// below.
        /// </summary>
        public override bool IsInjectionGroupingChoiceSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
        {
            return IsVariableInjectionSubjectForDisabling(groupingChoices, assignableInjections, injectionGroupingChoice);
        }
        
        private static bool IsVariableInjectionSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
        {
            // All three conditions must hold. The Equals test runs last, so the assigned
            // injections are compared only after both grouping types are found for this choice
            // type.
            if (injectionGroupingChoice.InjectionGroupingType == InjectionGroupingType.VariableInjection
                && HasBothVariableAndResponseInjectionGroupingChoices(groupingChoices, injectionGroupingChoice.ChoiceType)
                && assignableInjections.AssignedInjection(AssignableInjectionType.VariableInjection).Equals(assignableInjections.AssignedInjection(AssignableInjectionType.ResponseInjection)))
            {
                return true;
            }
            
          // Response-injection choices, and variable choices that fail any condition, still get
          // the sub-injection mismatch check.
          return IsNamedSubInjectionSubjectForDisabling(assignableInjections, injectionGroupingChoice);
        }

        /// <summary>
        /// The argument order does not matter, because the base check only asks that each of the
        /// two types is present.
        /// </summary>
        private static bool HasBothVariableAndResponseInjectionGroupingChoices(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, GroupingChoiceType choiceType)
        {
            return HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(groupingChoices, choiceType, InjectionGroupingType.VariableInjection, InjectionGroupingType.ResponseInjection);
        }
    }
}
