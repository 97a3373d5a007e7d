/*
 * Injection assignment panel. For each of three roles (primary antibody, secondary antibody and
 * antigen) it holds a list of candidate injections and the selected one. A selection change writes
 * through to the shared `EpitopeBinningAssignableInjectionsModel` (Assign, or Clear for null) and
 * then reports the previous key to the callback. Candidate lists are rebuilt from the injection
 * models given to the constructor or `UpdateOfInjections`. Each selection is then re-derived by
 * finding the list entry that matches what the assignment model currently holds. The constructor
 * writes the fields directly, so no events, model writes or callbacks occur. `UpdateOfInjections`
 * goes through the setters, so those fire only for values that actually differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveInjection
{
    public class EpitopeBinningInjectionsViewModel : ExpandableSettingItemViewModelBase
    {
        /// <summary>
        /// These lists are materialized per update and are replaced, never mutated.
        /// </summary>
        private IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> _availablePrimaryAntibodyInjections;
        private IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> _availableSecondaryAntibodyInjections;
        private IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> _availableAntigenInjections;
        private readonly IEpitopeBinningInjectionsViewModelCallback _injectionsViewModelCallback;
        /// <summary>
        /// The assignment model is both where selections are written and the source from which
        /// selections are re-derived after each list rebuild.
        /// </summary>
        private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;
        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel _selectedPrimaryAntibody;
        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel _selectedSecondaryAntibody;
        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel _selectedAntigen;
        private readonly IGxPFeature _gxPFeature;

        public EpitopeBinningInjectionsViewModel(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availablePrimaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableSecondaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableAntigenInjections,
            EpitopeBinningAssignableInjectionsModel assignableInjections,
            IEpitopeBinningInjectionsViewModelCallback injectionsViewModelCallback,
            IGxPFeature gxPFeature)
            : base("Injection assignment")
        {
            _assignableInjections = assignableInjections;
            _injectionsViewModelCallback = injectionsViewModelCallback;
            _gxPFeature = gxPFeature;

            // The fields are filled silently here, so construction raises no property changes and
            // does not call back.
            LocalUpdateOfInjections(availablePrimaryAntibodyInjections, availableSecondaryAntibodyInjections, availableAntigenInjections);
        }

        public IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> AvailablePrimaryAntibodyInjections
        {
            get => _availablePrimaryAntibodyInjections;
            private set
            {
                // Lists are rebuilt as fresh instances on every update, so a reference check alone
                // would always fire. Element-wise equality keeps an unchanged list, e.g. the same
                // three injections in the same order, from raising a change.
                if (CheckEquality(value, _availablePrimaryAntibodyInjections))
                    return;
                _availablePrimaryAntibodyInjections = value;
                RaisePropertyChanged(() => AvailablePrimaryAntibodyInjections);
            }
        }

        public IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> AvailableSecondaryAntibodyInjections
        {
            get => _availableSecondaryAntibodyInjections;
            private set
            {
                if (CheckEquality(value, _availableSecondaryAntibodyInjections))
                    return;
                _availableSecondaryAntibodyInjections = value;
                RaisePropertyChanged(() => AvailableSecondaryAntibodyInjections);
            }
        }

        public IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> AvailableAntigenInjections
        {
            get => _availableAntigenInjections;
            private set
            {
                if (CheckEquality(value, _availableAntigenInjections))
                    return;
                _availableAntigenInjections = value;
                RaisePropertyChanged(() => AvailableAntigenInjections);
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public EpitopeBinningEpitopeBinningAssignableInjectionViewModel SelectedPrimaryAntibody
        {
            get => _selectedPrimaryAntibody;
            set
            {
                // This uses the overridden `Equals`, so picking an entry equivalent to the current
                // one is a no-op and does not touch the model.
                if (Equals(value, _selectedPrimaryAntibody))
                    return;
                // A null selection clears the role in the assignment model rather than assigning
                // nothing.
                if (value != null)
                    _assignableInjections.PrimaryAntibodyInjection.Assign(value.AssignableInjection);
                else
                    _assignableInjections.PrimaryAntibodyInjection.Clear();
                // The old key is captured before the field is replaced. It is null when nothing
                // was selected before.
                var oldValue = _selectedPrimaryAntibody?.AssignableInjection.TypeAndIndexAndSubInjection;
                _selectedPrimaryAntibody = value;
                // The busy cursor is shown before the change notification and callback run.
                BusyMouseCursor.Show();
                RaisePropertyChanged(() => SelectedPrimaryAntibody);

                // The callback runs after both the model and the field are updated. It therefore
                // sees the new assignment and receives only the previous key.
                _injectionsViewModelCallback.SelectedPrimaryAntibodyChanged(oldValue);
            }
        }

        public EpitopeBinningEpitopeBinningAssignableInjectionViewModel SelectedSecondaryAntibody
        {
            get => _selectedSecondaryAntibody;
            set
            {
                if (Equals(value, _selectedSecondaryAntibody))
                    return;
                if (value != null)
                    _assignableInjections.SecondaryAntibodyInjection.Assign(value.AssignableInjection);
                else
                    _assignableInjections.SecondaryAntibodyInjection.Clear();
                var oldValue = _selectedSecondaryAntibody?.AssignableInjection.TypeAndIndexAndSubInjection;
                _selectedSecondaryAntibody = value;
                BusyMouseCursor.Show();
                RaisePropertyChanged(() => SelectedSecondaryAntibody);

                _injectionsViewModelCallback.SelectedSecondaryAntibodyChanged(oldValue);
            }
        }

        public EpitopeBinningEpitopeBinningAssignableInjectionViewModel SelectedAntigen
        {
            get => _selectedAntigen;
            set
            {
                if (Equals(value, _selectedAntigen))
                    return;
                if (value != null)
                    _assignableInjections.AntigenInjection.Assign(value.AssignableInjection);
                else
                    _assignableInjections.AntigenInjection.Clear();
                var oldValue = _selectedAntigen?.AssignableInjection.TypeAndIndexAndSubInjection;
                _selectedAntigen = value;
                BusyMouseCursor.Show();
                RaisePropertyChanged(() => SelectedAntigen);

                _injectionsViewModelCallback.SelectedAntigenChanged(oldValue);
            }
        }

        public void UpdateOfInjections(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availablePrimaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableSecondaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableAntigenInjections)
        {
            // Each list must be set before its selection is re-derived, because the Get methods
            // search the backing field. Example: the model holds primary injection X and the new
            // list lacks X. `GetSelectedPrimaryAntibodyInjection` returns null, so the setter
            // clears the model's primary assignment and calls back with X's key.
            AvailablePrimaryAntibodyInjections = CreateAvailablePrimaryAntibodyInjectionViewModels(availablePrimaryAntibodyInjections);
            SelectedPrimaryAntibody = GetSelectedPrimaryAntibodyInjection();
            AvailableSecondaryAntibodyInjections = CreateAvailableSecondaryAntibodyInjectionViewModels(availableSecondaryAntibodyInjections);
            SelectedSecondaryAntibody = GetSelectedSecondaryAntibodyInjection();
            AvailableAntigenInjections = CreateAvailableAntigenInjectionViewModels(availableAntigenInjections);
            SelectedAntigen = GetSelectedAntigenInjection();
        }

        /// <summary>
        /// This is the same ordering as `UpdateOfInjections`, but it uses field writes. It leaves
        /// the assignment model untouched even when its injection is missing from the list.
        /// </summary>
        private void LocalUpdateOfInjections(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availablePrimaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableSecondaryAntibodyInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableAntigenInjections)
        {
            _availablePrimaryAntibodyInjections = CreateAvailablePrimaryAntibodyInjectionViewModels(availablePrimaryAntibodyInjections);
            _selectedPrimaryAntibody = GetSelectedPrimaryAntibodyInjection();
            _availableSecondaryAntibodyInjections = CreateAvailableSecondaryAntibodyInjectionViewModels(availableSecondaryAntibodyInjections);
            _selectedSecondaryAntibody = GetSelectedSecondaryAntibodyInjection();
            _availableAntigenInjections = CreateAvailableAntigenInjectionViewModels(availableAntigenInjections);
            _selectedAntigen = GetSelectedAntigenInjection();
        }

        /// <summary>
        /// Each candidate is tagged with its role type, and each call creates new view model
        /// instances. `ToList` makes later `SequenceEqual` and `FirstOrDefault` calls reuse one
        /// snapshot instead of re-enumerating the source.
        /// </summary>
        private static List<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> CreateAvailablePrimaryAntibodyInjectionViewModels(
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availablePrimaryAntibodyInjections)
        {
            return availablePrimaryAntibodyInjections.Select(i => new EpitopeBinningEpitopeBinningAssignableInjectionViewModel(AssignableInjectionType.PrimaryAntibodyInjection, i))
                .ToList();
        }

        private static List<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> CreateAvailableSecondaryAntibodyInjectionViewModels(
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableSecondaryAntibodyInjections)
        {
            return availableSecondaryAntibodyInjections.Select(i => new EpitopeBinningEpitopeBinningAssignableInjectionViewModel(AssignableInjectionType.SecondaryAntibodyInjection, i))
                .ToList();
        }
        
        private static List<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> CreateAvailableAntigenInjectionViewModels(
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableAntigenInjections)
        {
            return availableAntigenInjections.Select(i => new EpitopeBinningEpitopeBinningAssignableInjectionViewModel(AssignableInjectionType.AntigenInjection, i)).ToList();
        }

        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel GetSelectedPrimaryAntibodyInjection()
        {
            // This matches on the key against the model's current assignment and returns the first
            // match, or null when none matches.
            return _availablePrimaryAntibodyInjections.FirstOrDefault(i => i.AssignableInjection.TypeAndIndexAndSubInjection.Equals(_assignableInjections.PrimaryAntibodyInjection.TypeAndIndexAndSubInjection));
        }

        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel GetSelectedSecondaryAntibodyInjection()
        {
            return _availableSecondaryAntibodyInjections.FirstOrDefault(i => i.AssignableInjection.TypeAndIndexAndSubInjection.Equals(_assignableInjections.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection));
        }
        
        private EpitopeBinningEpitopeBinningAssignableInjectionViewModel GetSelectedAntigenInjection()
        {
            return _availableAntigenInjections.FirstOrDefault(i => i.AssignableInjection.TypeAndIndexAndSubInjection.Equals(_assignableInjections.AntigenInjection.TypeAndIndexAndSubInjection));
        }

        /// <summary>
        /// Both null gives true, exactly one null gives false, and otherwise the lists are compared
        /// element by element in order using the view model `Equals`.
        /// </summary>
        private static bool CheckEquality(IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> value,
            IEnumerable<EpitopeBinningEpitopeBinningAssignableInjectionViewModel> injections)
        {
            return Equals(injections, value) || ((injections != null) && (value != null) && injections.SequenceEqual(value));
        }
    }
}
