/*
 * Adapts the cycle callback to IRevalidator, so a validation router can trigger a command colour
 * refresh without performing any actual validation.
 */
using System;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    internal sealed class UpdateColorRevalidatorAdapter : IRevalidator
    {
        public UpdateColorRevalidatorAdapter(ICycleViewModelCallback callback)
        {
            Callback = callback ?? throw new ArgumentNullException(nameof(callback));
        }

        private ICycleViewModelCallback Callback { get; }

        public void Revalidate()
        {
            Callback.RefreshCommandColor();
        }
    }
}
