/*
 * A visibility switch plus revalidation, driven by SetIsVariable and SetIsEnabled.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public interface IVisibilityControl : IRevalidator
    {
        bool IsVisible { get; set; }
    }
}
