/*
 * View model for a ligand immobilization command, exposing contact time, flow rate and optional
 * mix settings as parameter view models built through the parameter factories. The constructor
 * ties these to the validation router so that changes to the mix fraction, mix solution or IsMix
 * parameter call Revalidate, which recolours the command and refreshes the derived IsRatioDefined
 * and MixRatio properties.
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

using System.Globalization;

namespace Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels;

public class CommandLigandViewModel : ImmobilizationCommandViewModel, IRevalidator
{
    private readonly IParameter<bool> _isMixParameter;

    /// <summary>
    /// The command has errors if any of its four parameter view models has errors, the mix ones
    /// included even when IsMix is false.
    /// </summary>
    public override bool HasErrors => ContactTimeViewModel.HasErrors || FlowRateViewModel.HasErrors || MixFractionViewModel.HasErrors || MixSolutionViewModel.HasErrors;

    public IntegerParameterViewModel ContactTimeViewModel { get; }

    public IntegerParameterViewModel FlowRateViewModel { get; }

    public bool IsMix
    {
        get { return _isMixParameter.Get(); }
        set
        {
            // After storing the flag and notifying, OnMixChanged assigns or clears the model's mix
            // positioning groups.
            _isMixParameter.Set(value);
            PropertyChanger.RaisePropertyChanged(nameof(IsMix));
            OnMixChanged();
        }
    }

    public IntegerParameterViewModel MixFractionViewModel { get; }

    public SolutionParameterViewModel MixSolutionViewModel { get; }

    public bool IsRatioDefined => IsMix && !MixFractionViewModel.HasErrors && !MixSolutionViewModel.HasErrors;

    /// <summary>
    /// Shows the complement of the mix fraction before the fraction itself; a MixFraction of 30
    /// gives "70 : 30", formatted in the current culture.
    /// </summary>
    public string MixRatio => (100 - Model.MixFraction).ToString(CultureInfo.CurrentCulture) + " : " + Model.MixFraction.ToString(CultureInfo.CurrentCulture);

    public CommandLigandViewModel(IParameterContext parameterContext, ParameterModelsFactory parameterModelsFactory, ParameterViewModelsFactory parameterViewModelsFactory,
        BaseImmobilizationCommand baseImmobilizationCommand, FlowPathCommandViewModel flowPathViewModel, CommandCommentViewModel commandCommentViewModel, IPositioningGroups positioningGroups, bool isCustomMethod,
        LockState lockState, IParametersValidationRouter validationRouter, ICommandColorProvider colorProvider)
        : base(baseImmobilizationCommand, flowPathViewModel, commandCommentViewModel, positioningGroups, isCustomMethod, lockState, validationRouter, colorProvider)
    {
        _isMixParameter = parameterContext.GetParameter<bool>(ParameterIds.IsMix);
        ContactTimeViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));
        FlowRateViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));

        MixFractionViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.MixFraction));
        MixSolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.MixSolution));

        // Changes to either mix parameter call Revalidate here so the ratio properties update.
        validationRouter.Register(MixFractionViewModel.ParameterKey, this);
        validationRouter.Register(MixSolutionViewModel.ParameterKey, this);

        // A change to IsMix revalidates both mix view models as well as this one; the router then
        // revalidates once so the initial state is computed.
        validationRouter.Register(_isMixParameter.Key, MixFractionViewModel, MixSolutionViewModel, this);
        validationRouter.Revalidate();

    }

    public void Revalidate()
    {
        RefreshColor();
        // Both properties are computed from other values and have no notifications of their own,
        // so they are raised explicitly.
        PropertyChanger.RaisePropertyChanged(nameof(IsRatioDefined));
        PropertyChanger.RaisePropertyChanged(nameof(MixRatio));
    }
}
