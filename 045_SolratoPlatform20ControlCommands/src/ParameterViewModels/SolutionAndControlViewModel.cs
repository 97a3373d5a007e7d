/*
 * Groups the solution-name view model with the control selector so that one view can show both.
 * Both are required, and a null argument throws.
 */
using System;

using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class SolutionAndControlViewModel : PropertyChangedNotifier
    {
        public SolutionAndControlParameterViewModel SolutionNameViewModel { get; }
        public ControlSelectorViewModel ControlTypeViewModel { get; }

        public SolutionAndControlViewModel(SolutionAndControlParameterViewModel solutionNameViewModel, ControlSelectorViewModel controlTypeViewModel)
        {
            SolutionNameViewModel = solutionNameViewModel ?? throw new ArgumentNullException(nameof(solutionNameViewModel));
            ControlTypeViewModel = controlTypeViewModel ?? throw new ArgumentNullException(nameof(controlTypeViewModel));
        }
    }
}
