/*
 * A selectable tab entry for one run, holding its header text and the run's details view model.
 * Turning IsActive on asks the parent properties view model to show this run's details; turning it
 * off leaves the parent's shown item unchanged.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public class EvaluationRunViewModel : PropertyChangedNotifier
    {
        private readonly EvaluationPropertiesViewModel _evalPropertiesViewModel;
        private bool _isActive;

        public EvaluationPropertiesRunDetailsViewModel RunDetailsViewModel { get; set; }

        public string Name { get; }

        /// <summary>
        /// Determines if this channel is the one drawn and selectable
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;

                // The parent is told before the change is raised, so its ShownItem is already
                // updated when bindings see IsActive.
                if (value)
                    _evalPropertiesViewModel.SetActive(this);

                RaisePropertyChanged(() => IsActive);
            }
        }

        public EvaluationRunViewModel(EvaluationPropertiesViewModel evalPropertiesViewModel, string name,
            EvaluationPropertiesRunDetailsViewModel runDetailsViewModel)
        {
            Name = name;
            _evalPropertiesViewModel = evalPropertiesViewModel;
            RunDetailsViewModel = runDetailsViewModel;
        }
    }
}
