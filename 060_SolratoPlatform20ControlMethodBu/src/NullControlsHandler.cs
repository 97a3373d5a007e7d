/*
 * Implements the controls handler with fixed answers. Changes and refreshes do nothing, and no
 * solution is ever in a locked step. Only the GxP flag passed to the constructor varies between
 * instances.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class NullControlsHandler : IControlsHandler
    {
        public NullControlsHandler( bool isGxp )
        {
            IsGxp = isGxp;
        }

        private bool IsGxp{ get; }

        public void ChangeControl( string name, MethodRunInjectionControlType injectionControlType )
        {
            // The requested change is dropped, so a later ControlTypeFor call for the same name
            // still returns BlankControl.
            return;
        }

        public MethodRunInjectionControlType ControlTypeFor( string name )
        {
            // Every control reads as BlankControl (buffer), even names never registered.
            return MethodRunInjectionControlType.BlankControl;
        }

        public bool IsGxpPublishedMode()
        {
            return IsGxp;
        }

        public void RefreshControls()
        {
        }

        public bool IsSolutionInLockedStep( string value )
        {
            // The value is never inspected.
            return false;
        }
    }
}
