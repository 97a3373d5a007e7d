/*
 * A parameter view model that reports errors and changes, can be hidden and revalidated, and is
 * identified by its ParameterKey.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public interface IValidatedParameter : INotifyDataErrorInfo, INotifyPropertyChanged, IVisibilityControl, IRevalidator
    {
        ParameterKey ParameterKey { get; }
    }
}
