/*
 * Refreshable header for a positioning group whose Refresh does nothing.
 */
using Solrato.Platform20.Common.Patterns.Refreshable;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    public sealed class Series1PositioningGroupHeaderViewModel : IRefreshable
    {
        public void Refresh()
        {
        }
    }
}
