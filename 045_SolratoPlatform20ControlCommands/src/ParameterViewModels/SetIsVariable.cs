/*
 * Mirror of SetIsEnabled with the flag inverted: Revalidate hides the target while the flag is
 * true, shows it when false, then revalidates it; the constructor applies this once so the target
 * starts in step with the flag.
 */
using System;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    internal sealed class SetIsVariable : IRevalidator
    {
        private BooleanParameterViewModel IsVariable { get; }

        private IVisibilityControl ViewModel { get; }

        public SetIsVariable(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
        {
            IsVariable = isVariable ?? throw new ArgumentNullException(nameof(isVariable));
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            Revalidate();
        }

        #region Implementation of IRevalidator

        public void Revalidate()
        {
            ViewModel.IsVisible = ! IsVariable.Value;
            ViewModel.Revalidate();
        }

        #endregion
    }
}
