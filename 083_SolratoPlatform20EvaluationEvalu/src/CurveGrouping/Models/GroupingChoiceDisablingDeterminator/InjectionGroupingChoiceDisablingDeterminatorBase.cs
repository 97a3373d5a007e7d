/*
 * Shared base for deciding when an injection grouping choice is disabled. Subclasses implement the
 * public decision and can combine two static helpers. The first asks whether choices of one choice
 * type exist for both of two injection grouping types. The second asks whether a choice tied to a
 * named sub-injection points at a different one than the injection assigned to its slot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using NamedSubInjectionType = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.NamedSubInjectionType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator
{

    public abstract class InjectionGroupingChoiceDisablingDeterminatorBase : IInjectionGroupingChoiceDisablingDeterminator
    {
        /// <summary>
        /// Receives the full choice list because a decision can depend on other choices, as the
        /// variable and response check does.
        /// </summary>
        public abstract bool IsInjectionGroupingChoiceSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice);

        protected static bool HasInjectionGroupingChoicesOfBothInjectionGroupingTypes(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, GroupingChoiceType choiceType, InjectionGroupingType injectionGroupingType1,
            InjectionGroupingType injectionGroupingType2)
        {
            // Keeps only injection choices of the requested choice type. Plain choices such as
            // flow cell are dropped by the type test before the cast, so Cast cannot fail.
            List<InjectionGroupingChoiceModel> injectionGroupingChoiceModels = groupingChoices.Where(g => g.ChoiceType.Equals(choiceType) && g is InjectionGroupingChoiceModel).Cast<InjectionGroupingChoiceModel>().ToList();
            // True when the filtered list holds at least one choice of each type. Example: one
            // variable and one response choice give true, while two variable choices alone give
            // false.
            return injectionGroupingChoiceModels.Any(gInjType1 => gInjType1.InjectionGroupingType.Equals(injectionGroupingType1) 
                                                            && injectionGroupingChoiceModels.Any(gInjType2 => gInjType2.InjectionGroupingType.Equals(injectionGroupingType2)));
        }

        protected static bool IsNamedSubInjectionSubjectForDisabling(IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice)
        {
            // The sub-injection this choice reads, for example A for the contact time A choice.
            NamedSubInjectionType namedSubInjection = injectionGroupingChoice.NamedSubInjectionType;
            // MapByName turns the choice's grouping type into the assignable injection type, which
            // fetches the injection assigned to that slot and its named sub-injection.
            NamedSubInjectionType assignableNamedSubInjection =
                assignableInjections.AssignedInjection(
                        injectionGroupingChoice.InjectionGroupingType.MapByName<AssignableInjectionType>())
                    .NamedSubInjection;

            // True only when both sides name a sub-injection and they differ. Example: an A choice
            // whose slot is assigned to B gives true; A against A, or None on either side, gives
            // false.
            return namedSubInjection != NamedSubInjectionType.None 
                   && assignableNamedSubInjection != NamedSubInjectionType.None
                   && namedSubInjection != assignableNamedSubInjection;
        }
    }
}
