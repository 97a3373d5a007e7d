/*
 * View model for a wash immobilization command, holding a caller-supplied name view model and a
 * solution view model built through the parameter factories. Registering the solution parameter
 * with the validation router makes each change to it call Revalidate, which recolours the
 * command's flow path.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.ViewModels.CommandSupport;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

namespace Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels;

public class CommandWashViewModel : ImmobilizationCommandViewModel, IRevalidator
{
    /// <summary>
    /// Errors in either the name or the solution make the command invalid.
    /// </summary>
    public override bool HasErrors => NameViewModel.HasErrors || SolutionViewModel.HasErrors;

    public StringParameterViewModel NameViewModel { get; }
    public SolutionParameterViewModel SolutionViewModel { get; }

    public CommandWashViewModel(ParameterModelsFactory parameterModelsFactory, ParameterViewModelsFactory parameterViewModelsFactory,
        BaseImmobilizationCommand baseImmobilizationCommand, FlowPathCommandViewModel flowPathViewModel, CommandCommentViewModel commandCommentViewModel, IPositioningGroups positioningGroups,
        StringParameterViewModel nameViewModel, bool isCustomMethod, LockState lockState, IParametersValidationRouter validationRouter, ICommandColorProvider colorProvider)
        : base(baseImmobilizationCommand, flowPathViewModel, commandCommentViewModel, positioningGroups, isCustomMethod, lockState, validationRouter, colorProvider)
    {
        NameViewModel = nameViewModel;
        // Unlike the name view model, this one is created here from the Solution parameter id.
        SolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.Solution, 45));
        validationRouter.Register(SolutionViewModel.ParameterKey, this);
    }

    public void Revalidate()
    {
        // Only the color is refreshed; the name parameter is not registered with the router, so
        // name changes do not trigger this.
        RefreshColor();
    }
}
