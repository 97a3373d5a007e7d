/*
 * Supplies the Series 8 factories that the positioning settings screens use to create their view
 * models. A single shared instance exposes three factory properties, each created once with the
 * instance. The general and group factories pass the context's positioning model and dialog
 * service to the view model they create, while the header factory uses no input from its context.
 */
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings;
using System.Windows;

namespace Solrato.Platform20.Control.Instruments.Series8.Views
{
  public sealed class Series8ViewModelFactories : IViewModelFactories
  {
    
    /// <summary>
    /// Because the constructor is private, this property holds the only instance, and all three
    /// factories below are shared through it.
    /// </summary>
    public static Series8ViewModelFactories Instance { get; } = new Series8ViewModelFactories();

    private Series8ViewModelFactories() { }

    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GeneralPositioningSettingsFactory { get; } = new Solrato8KGeneralPositioningSettingsFactory();

    public IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> GroupPositioningSettingsFactory { get; } = new Solrato8KGroupPositioningSettingsFactory();

    public IViewModelFactory<PositioningViewModelContext, IRefreshable> GroupPositioningHeaderSettingsFactory { get; } = new Solrato8KGroupPositioningHeadersSettingsFactory();
  }

  internal sealed class Solrato8KGeneralPositioningSettingsFactory :
    IViewModelFactory<PositioningViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }

    /// <summary>
    /// Each call creates a new view model; the settings are read and changed through the model
    /// passed in, not through this factory.
    /// </summary>
    public IRefreshable CreateViewModel(PositioningViewModelContext parameter)
    {
      return new Series8PositioningSettingsViewModel(parameter.PositioningModel, parameter.DialogService);
    }
  }

  internal sealed class Solrato8KGroupPositioningSettingsFactory : IViewModelFactory<PositioningGroupViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }
                
    public IRefreshable CreateViewModel(PositioningGroupViewModelContext parameter)
    {
      return new Series8PositioningGroupOptionsViewModel(parameter.PositioningModel, parameter.DialogService);
    }
  }

  internal sealed class Solrato8KGroupPositioningHeadersSettingsFactory : IViewModelFactory<PositioningViewModelContext, IRefreshable>
  {
    public ResourceDictionary Resources { get; }
    
    public IRefreshable CreateViewModel(PositioningViewModelContext parameter)
    {
      // The context parameter is not read, so every call returns a new header view model with no
      // state taken from the context.
      return new Series8PositioningGroupHeaderViewModel();
    }
  }
}
