/*
 * Ties one view model's visibility to a boolean flag view model: Revalidate shows the target while
 * the flag is true and hides it otherwise, then revalidates the target. The constructor runs this
 * once so the target matches the flag immediately.
 */
using System;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    internal sealed class SetIsEnabled : IRevalidator
    {
        private BooleanParameterViewModel IsVariable { get; }

        private IVisibilityControl ViewModel { get; }

        public SetIsEnabled(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
        {
            IsVariable = isVariable ?? throw new ArgumentNullException(nameof(isVariable));
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            Revalidate();
        }

        #region Implementation of IRevalidator

        public void Revalidate()
        {
            ViewModel.IsVisible = IsVariable.Value;
            ViewModel.Revalidate();
        }

        #endregion
    }
}
