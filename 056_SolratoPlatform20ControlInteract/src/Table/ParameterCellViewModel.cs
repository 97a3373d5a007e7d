/*
 * Wraps the parameter view model shown in one table cell and rejects null, so every parameter cell
 * carries a view model.
 */
using System;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
    public class ParameterCellViewModel
    {
        public ParameterCellViewModel(object parameterViewModel)
        {
            ParameterViewModel = parameterViewModel ?? throw new ArgumentNullException(nameof(parameterViewModel));
        }

        public object ParameterViewModel { get; }
    }
}
