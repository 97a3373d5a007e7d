/*
 * Implements IRefreshable without any state, so Refresh has nothing to update.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    using Solrato.Platform20.Common.Patterns.Refreshable;

    public sealed class Series8PositioningGroupHeaderViewModel : IRefreshable
    {
        public void Refresh()
        {
            //nop
        }
    }
}
