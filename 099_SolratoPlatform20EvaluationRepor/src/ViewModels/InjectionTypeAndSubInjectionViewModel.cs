/*
 * Wraps one injection type and sub-injection pair for a selection list and records whether the
 * pair may be offered when a position is relative to dissociation end. The display name is rebuilt
 * on every read from the wrapped model's two enum values.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    public class InjectionTypeAndSubInjectionViewModel : PropertyChangedNotifier
    {
        public InjectionTypeAndSubInjectionModel Value { get; }

        /// <summary>
        /// The detail editor keeps only the entries with this flag set for its dissociation-end
        /// choice list.
        /// </summary>
        public bool IsDissociationAvailable { get; }

        public InjectionTypeAndSubInjectionViewModel(InjectionTypeAndSubInjectionModel injectionTypeAndSubInjection, bool isDissociationAvailable)
        {
            Value = injectionTypeAndSubInjection;
            IsDissociationAvailable = isDissociationAvailable;
        }

        public string DisplayName
        {
            get { return EnumDisplayNames.ToDisplayName(Value.InjectionType, Value.NamedSubInjection); }
        }
    }
}
