/*
 * Bundles three view model factories for positioning settings, each building an IRefreshable from
 * a context.
 */
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public interface IViewModelFactories
  {
    IViewModelFactory<PositioningViewModelContext, IRefreshable> GeneralPositioningSettingsFactory { get; }

    /// <summary>
    /// The general and header factories share PositioningViewModelContext, while only this group
    /// factory takes a PositioningGroupViewModelContext.
    /// </summary>
    IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> GroupPositioningSettingsFactory { get; }

    IViewModelFactory<PositioningViewModelContext, IRefreshable> GroupPositioningHeaderSettingsFactory { get; }
  }
}
