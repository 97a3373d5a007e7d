/*
 * Decides, for one injection grouping choice, whether it may be disabled, based on the other
 * grouping choices and the item's assignable injections.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator
{
    /// <summary>
    /// Determinates if <see cref="InjectionGroupingChoiceModel"/> is subject for disabling.
    /// </summary>
    public interface IInjectionGroupingChoiceDisablingDeterminator
    {
        /// <summary>
        /// The answer can depend on all three inputs: the full grouping choice list, the assignable
        /// injections of the item, and the choice being tested.
        /// </summary>
        bool IsInjectionGroupingChoiceSubjectForDisabling(ReadOnlyCollection<GroupingChoiceModel> groupingChoices, IAssignableInjections assignableInjections, InjectionGroupingChoiceModel injectionGroupingChoice);
    }
}
