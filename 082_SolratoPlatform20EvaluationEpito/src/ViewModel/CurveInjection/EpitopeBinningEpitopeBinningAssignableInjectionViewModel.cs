/*
 * Wraps an `EpitopeBinningAssignableInjection` for display in a selection list. `ToString` gives
 * the shown label. `Equals` and `GetHashCode` compare by the injection's type/index/sub-injection
 * value and its immobilized-ligand and none flags. Two instances built separately for the same
 * injection therefore count as equal. The injections panel relies on this when it compares
 * selections and rebuilt candidate lists.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveInjection
{
    public class EpitopeBinningEpitopeBinningAssignableInjectionViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Convenience constructor that builds the assignable injection from a role type and an
        /// injection model.
        /// </summary>
        public EpitopeBinningEpitopeBinningAssignableInjectionViewModel(AssignableInjectionType assignableInjectionType, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubIndex)
            : this(new EpitopeBinningAssignableInjection(assignableInjectionType, injectionTypeAndIndexAndSubIndex))
        {
        }

        public EpitopeBinningEpitopeBinningAssignableInjectionViewModel(EpitopeBinningAssignableInjection assignableInjection)
        {
            AssignableInjection = assignableInjection ?? throw new ArgumentNullException(nameof(assignableInjection));
        }

        public EpitopeBinningAssignableInjection AssignableInjection { get; }

        /// <summary>
        /// The immobilized-ligand flag is checked before the none flag, so when both are set the
        /// label is "Immobilized ligand".
        /// </summary>
        public override string ToString()
        {
            if (AssignableInjection.IsImmobilizedLigand)
                return "Immobilized ligand";

            if (AssignableInjection.IsNone)
                return "None";

            return AssignableInjection.TypeAndIndexAndSubInjection.ToString();
        }

        /// <summary>
        /// Each part is compared with static `object.Equals`, so null keys on both sides count as
        /// equal. The assignable injection type is not compared, so entries for different roles
        /// with the same key and flags are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EpitopeBinningEpitopeBinningAssignableInjectionViewModel;
            return other != null &&
                   Equals(AssignableInjection.TypeAndIndexAndSubInjection, other.AssignableInjection.TypeAndIndexAndSubInjection) &&
                   Equals(AssignableInjection.IsImmobilizedLigand, other.AssignableInjection.IsImmobilizedLigand) &&
                   Equals(AssignableInjection.IsNone, other.AssignableInjection.IsNone);
        }

        public override int GetHashCode()
        {
            // Only the key feeds the hash. Entries that differ only in their flags share a hash,
            // but `Equals` still separates them. A null key hashes to a fixed constant.
            return AssignableInjection.TypeAndIndexAndSubInjection?.GetHashCode() ?? -309263033;
        }
    }
}
