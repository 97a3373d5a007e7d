/*
 * Supplies IViewModelFactories with placeholder factories for the general, group and group-header
 * positioning settings. Each is a NullViewModelFactory created once per NullViewModelFactories
 * object and given the shared NullRefreshable.Instance, so none of the three properties is null
 * and callers need no setup.
 */
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public sealed class NullViewModelFactories : IViewModelFactories
  {
    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GeneralPositioningSettingsFactory { get; } = new NullViewModelFactory<PositioningViewModelContext, IRefreshable>(NullRefreshable.Instance);

    public IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> GroupPositioningSettingsFactory { get; } = new NullViewModelFactory<PositioningGroupViewModelContext, IRefreshable>(NullRefreshable.Instance);

    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GroupPositioningHeaderSettingsFactory { get; } = new NullViewModelFactory<PositioningViewModelContext, IRefreshable>(NullRefreshable.Instance);
  }
}
