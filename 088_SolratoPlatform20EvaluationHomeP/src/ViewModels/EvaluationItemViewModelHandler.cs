/*
 * Builds the presentation view model for an evaluation item model and offers type tests for such
 * view models. CreateEvaluationItemViewModel picks the view model by the model's exact runtime
 * type and passes each one the dialog service and help manager. Only the constructors that take
 * them also get the progress service, the service-mode manager or the unit display name provider.
 * Any other model type throws InvalidOperationException.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;


namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels {
  public sealed class EvaluationItemViewModelHandler {
    private readonly IServiceModeManager _serviceModeManager;
    private readonly IConcentrationUnitDisplayNameProvider _concentrationUnitDisplayNameProvider;
    /// <summary>
    /// Injected services kept only to pass on to the view models built in
    /// CreateEvaluationItemViewModel.
    /// </summary>
    private IProgressService ProgressService { get; }
    private IHelpManager Help { get; }
    private IDialogService DialogService { get; }

    public EvaluationItemViewModelHandler(IDialogService dialogService, IProgressService progressProgressService, IHelpManager help, IServiceModeManager serviceModeManager, IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider) {
      ProgressService = progressProgressService;
      Help = help;
      DialogService = dialogService;
      _serviceModeManager = serviceModeManager;
      _concentrationUnitDisplayNameProvider = concentrationUnitDisplayNameProvider;
    }

    public EvaluationItemViewModel CreateEvaluationItemViewModel(EvaluationItemModel model) {
      // Only Plot (096) takes the service-mode manager and unit-name provider in this version's constructors.
      // Exact type match, so a subclass of a listed model falls through to the exception.
      var type = model.GetType();
      if(type == typeof(EpitopeBinningModel))
        return new EpitopeBinningViewModel((EpitopeBinningModel)model, DialogService, Help);
      if(type == typeof(ConcentrationModel))
        return new ConcentrationViewModel((ConcentrationModel)model, DialogService, Help);
      if(type == typeof(SensorgramModel))
        return new SensorgramViewModel((SensorgramModel)model, DialogService, Help);
      if(type == typeof(PlotModel))
        return new PlotViewModel((PlotModel)model, ProgressService, DialogService, Help, _serviceModeManager, _concentrationUnitDisplayNameProvider);
      if(type == typeof(KineticsAffinityModel))
        return new KineticsAffinityViewModel((KineticsAffinityModel)model, ProgressService, DialogService, Help);

      // A null model already fails at GetType; any other unlisted model type ends here.
      throw new InvalidOperationException();
    }

    /// <summary>
    /// These use "is", so unlike the factory they also accept subclasses, and they return false for
    /// null.
    /// </summary>
    public static bool IsSensorgram(object item) { return item is SensorgramViewModel; }
    public static bool IsPlot(object item) { return item is PlotViewModel; }
    public static bool IsConcentrationItem(object item) { return item is ConcentrationViewModel; }
    public static bool IsKineticsOrAffinity(object item) { return item is KineticsAffinityViewModel; }
    public static bool IsEpitopeBinning(object item) { return item is EpitopeBinningViewModel; }
  }
}
