/*
 * Supplies the three Series1 positioning settings view model factories through one shared
 * instance. The general and group factories build their view models from the context's
 * PositioningModel and DialogService, while the header factory ignores its context. No factory
 * sets Resources, so it stays null.
 */
using System.Windows;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings;

namespace Solrato.Platform20.Control.Instruments.Series1.Views
{
  public sealed class Solrato1SeriesViewModelFactories : IViewModelFactories
  {
    /// <summary>
    /// The factories are created with the instance, and the private constructor means Instance
    /// holds the only set.
    /// </summary>
    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GeneralPositioningSettingsFactory { get; } = new Solrato1SeriesGeneralPositioningSettingsFactory();
    public IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> GroupPositioningSettingsFactory { get; } = new Solrato1SeriesGroupPositioningSettingsFactory();
    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GroupPositioningHeaderSettingsFactory { get; } = new Solrato1SeriesGroupPositioningHeadersSettingsFactory();
    private Solrato1SeriesViewModelFactories()
    {
    }
    public static Solrato1SeriesViewModelFactories Instance { get; } = new Solrato1SeriesViewModelFactories();
  }

  internal sealed class Solrato1SeriesGeneralPositioningSettingsFactory : IViewModelFactory<PositioningViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }
    /// <summary>
    /// Each call returns a new view model, and nothing is cached between calls.
    /// </summary>
    public IRefreshable CreateViewModel(PositioningViewModelContext parameter)
      => new Series1PositioningSettingsViewModel(parameter.PositioningModel, parameter.DialogService);
  }

  internal sealed class Solrato1SeriesGroupPositioningSettingsFactory : IViewModelFactory<PositioningGroupViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }
    public IRefreshable CreateViewModel(PositioningGroupViewModelContext parameter)
      => new Series1PositioningGroupOptionsViewModel(parameter.PositioningModel, parameter.DialogService);
  }

  internal sealed class Solrato1SeriesGroupPositioningHeadersSettingsFactory : IViewModelFactory<PositioningViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }
    public IRefreshable CreateViewModel(PositioningViewModelContext parameter)
      => new Series1PositioningGroupHeaderViewModel();
  }
}
