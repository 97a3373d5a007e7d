/*
 * Backs the injection assignment panel by turning the offered variable and response injections
 * into lists of view models and keeping the selected items in step with a
 * VariableAndResponseInjectionsModel. Setting a selection writes it into that model through Assign
 * or AssignEmpty, raises the property change and then passes the previously selected injection to
 * the IInjectionViewModelCallback. When no response list is given, the response selection mirrors
 * the variable selection. The constructor fills the fields directly, while
 * UpdateVariableAndResponseInjections goes through the setters so notifications and callbacks
 * fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels
{
    public class InjectionsViewModel: ExpandableSettingItemViewModelBase
    {
        #region Interface

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> AvailableVariableInjections
        {
            get => _availableVariableInjections;
            private set
            {
                // A list that CheckEquality finds equal keeps the old instance and raises nothing.
                if (CheckEquality(value, _availableVariableInjections)) return;
                _availableVariableInjections = value;
                RaisePropertyChanged(() => AvailableVariableInjections);
            }
        }

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> AvailableResponseInjections
        {
            get => _availableResponseInjections;
            private set
            {
                if (CheckEquality(value, _availableResponseInjections)) return;
                _availableResponseInjections = value;
                RaisePropertyChanged(() => AvailableResponseInjections);
            }
        }

        /// <summary>
        /// Read through to _gxPFeature on each access.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// A null response list means there is no separate response choice, and the response then
        /// follows the variable.
        /// </summary>
        public bool IsResponseInjectionVisible => AvailableResponseInjections != null;

        public InjectionTypeAndIndexAndSubInjectionViewModel SelectedVariable
        {
            get => _selectedVariable;
            set
            {
                // Equal values, compared by wrapped model, return early, so nothing is written,
                // raised or reported.
                if (Equals(value, _selectedVariable)) return;
                if (value != null)
                {
                    _variableAndResponseInjections.VariableInjection.Assign(value.TypeAndIndexAndSubInjection);
                }
                else
                {
                    _variableAndResponseInjections.VariableInjection.AssignEmpty();
                }

                // Captured before the field changes so the callback receives the previous
                // injection, or null when nothing was selected.
                var currentSelectedInjection = _selectedVariable?.TypeAndIndexAndSubInjection;
                _selectedVariable = value;
                // Mirroring runs before SelectedVariable's own notification and callback, so the
                // response model write, its notification and the response callback all happen
                // first.
                if (AvailableResponseInjections == null)
                {
                    SetResponseEqualToVariable();
                }
                RaisePropertyChanged(() => SelectedVariable);

                _injectionViewModelCallback.UpdateAfterSelectedVariableChanged(currentSelectedInjection);
            }
        }

        public InjectionTypeAndIndexAndSubInjectionViewModel SelectedResponse
        {
            get => _selectedResponse;
            set
            {
                if (Equals(value, _selectedResponse)) return;
                if (value != null)
                {
                    _variableAndResponseInjections.ResponseInjection.Assign(value.TypeAndIndexAndSubInjection);
                }
                else
                {
                    _variableAndResponseInjections.ResponseInjection.AssignEmpty();
                }

                var currentSelectedInjection = _selectedResponse?.TypeAndIndexAndSubInjection;
                _selectedResponse = value;
                RaisePropertyChanged(() => SelectedResponse);

                _injectionViewModelCallback.UpdateAfterSelectedResponseChanged(currentSelectedInjection);
            }
        }

        public string ResponseToolTip { get; }
        #endregion

        #region Constructor

        public InjectionsViewModel(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableVariableInjections, IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableResponseInjections, VariableAndResponseInjectionsModel variableAndResponseInjections, string responseToolTip, IInjectionViewModelCallback injectionViewModelCallback, IGxPFeature gxPFeature)
            : base("Injection assignment")
        {
            _variableAndResponseInjections = variableAndResponseInjections;
            ResponseToolTip = responseToolTip;
            _injectionViewModelCallback = injectionViewModelCallback;
            _gxPFeature = gxPFeature;
            LocalUpdateVariableAndResponseInjections(availableVariableInjections, availableResponseInjections);
        }

        #endregion

        /// <summary>
        /// Response is refreshed before variable. Each selection is found again by matching the
        /// model's stored injection. When that injection is no longer offered the result is null,
        /// and the setter then clears that side of the model with AssignEmpty.
        /// </summary>
        public void UpdateVariableAndResponseInjections(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableVariableInjections, IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableResponseInjections)
        {
            if (availableResponseInjections != null)
            {
                // Because CheckEquality may keep the old list, the match below runs against
                // whichever list is stored, so a found item is one of the stored entries.
                AvailableResponseInjections = CreateAvailableResponseInjectionViewModels(availableResponseInjections);
                SelectedResponse = GetSelectedResponseInjection();
            }
            else
            {
                AvailableResponseInjections = null;
            }

            // The variable list must not be null, because Select throws on a null source.
            AvailableVariableInjections = CreateAvailableVariableInjectionViewModels(availableVariableInjections);

            SelectedVariable = GetSelectedVariableInjection();
            // Needed because the SelectedVariable setter returns early, without mirroring, when
            // the selection is unchanged; otherwise this call finds the response already equal and
            // returns early.
            if (AvailableResponseInjections == null)
            {
                SetResponseEqualToVariable();
            }
        }

        /// <summary>
        /// Same steps as UpdateVariableAndResponseInjections but writing fields directly, so the
        /// constructor raises no notifications, writes nothing to the model and calls no callback
        /// for these steps.
        /// </summary>
        private void LocalUpdateVariableAndResponseInjections(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableVariableInjections, IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableResponseInjections)
        {
            if (availableResponseInjections != null)
            {
                _availableResponseInjections = CreateAvailableResponseInjectionViewModels(availableResponseInjections);
                _selectedResponse = GetSelectedResponseInjection();
            }
            else
            {
                _availableResponseInjections = null;
            }

            _availableVariableInjections = CreateAvailableVariableInjectionViewModels(availableVariableInjections);

            _selectedVariable = GetSelectedVariableInjection();
            // When a variable was found, mirroring goes through the SelectedResponse setter. So
            // even during construction it writes the model's response, raises SelectedResponse and
            // calls the response callback with null, which is why the callback is assigned before
            // this method runs.
            if (AvailableResponseInjections == null)
            {
                SetResponseEqualToVariable();
            }
        }

        private static List<InjectionTypeAndIndexAndSubInjectionViewModel> CreateAvailableResponseInjectionViewModels(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableResponseInjections)
        {
            // The ToList() is important so evaluation occurs here; otherwise the IEnumerable
            // might be evaluated after the Model is disposed which causes an exception.
            return availableResponseInjections.Select(i => new InjectionTypeAndIndexAndSubInjectionViewModel(i)).ToList();
        }

        private static List<InjectionTypeAndIndexAndSubInjectionViewModel> CreateAvailableVariableInjectionViewModels(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableVariableInjections)
        {
            // The ToList() is important so evaluation occurs here; otherwise the IEnumerable
            // might be evaluated after the Model is disposed which causes an exception.
            return availableVariableInjections.Select(i => new InjectionTypeAndIndexAndSubInjectionViewModel(i)).ToList();
        }

        /// <summary>
        /// Returns null when the model's stored response is not in the list; call it only while the
        /// response list is non-null.
        /// </summary>
        private InjectionTypeAndIndexAndSubInjectionViewModel GetSelectedResponseInjection()
        {
            return _availableResponseInjections.FirstOrDefault(i => i.TypeAndIndexAndSubInjection.Equals(_variableAndResponseInjections.ResponseInjection));
        }

        private InjectionTypeAndIndexAndSubInjectionViewModel GetSelectedVariableInjection()
        {
            return _availableVariableInjections.FirstOrDefault(i => i.TypeAndIndexAndSubInjection.Equals(_variableAndResponseInjections.VariableInjection));
        }

        private void SetResponseEqualToVariable()
        {
            SelectedResponse = _selectedVariable;
        }

        #region Private mebers

        /// <summary>
        /// A reference or Equals match comes first, which also covers both lists being null.
        /// Otherwise both lists must be non-null and hold equal view models in the same order. For
        /// example, a fresh list built from the same two models in the same order counts as equal.
        /// </summary>
        private static bool CheckEquality(IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> value, IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> injections)
        {
            if (Equals(injections, value)) return true;
            // ReSharper disable once PossibleMultipleEnumeration - We compare the already enumerated types
            return injections != null && value != null && injections.SequenceEqual(value);
        }

        private InjectionTypeAndIndexAndSubInjectionViewModel _selectedResponse;
        private InjectionTypeAndIndexAndSubInjectionViewModel _selectedVariable;
        /// <summary>
        /// Lists come from the Create methods as List instances; the response list stays null when
        /// no response choice is offered.
        /// </summary>
        private IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> _availableVariableInjections;
        private IEnumerable<InjectionTypeAndIndexAndSubInjectionViewModel> _availableResponseInjections;
        /// <summary>
        /// The selections write into this model's VariableInjection and ResponseInjection objects
        /// in place through Assign and AssignEmpty.
        /// </summary>
        private readonly VariableAndResponseInjectionsModel _variableAndResponseInjections;
        private readonly IInjectionViewModelCallback _injectionViewModelCallback;
        private readonly IGxPFeature _gxPFeature;
        #endregion
    }
}
