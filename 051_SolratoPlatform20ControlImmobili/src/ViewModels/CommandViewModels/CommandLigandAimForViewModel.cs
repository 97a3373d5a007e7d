/*
 * Lets the user edit a ligand aim-for command. The target level, mix fraction and mix solution are
 * wrapped in parameter view models, and the mix flag is read through an IParameter<bool>. The
 * target channel and flow cell choices and selections are delegated to an AimForCommandProvider.
 * The validation router sends changes to the mix parameters both to this class, which re-announces
 * its computed ratio properties, and to a nested MixSettingsRevalidator, which passes the current
 * mix settings to the cycle view model callback. RefreshValues asks the provider to refresh, then
 * re-announces every property that reads from it.
 */
using System.Collections.Generic;

using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Immobilization.ViewModels.CommandSupport;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels
{
    public class CommandLigandAimForViewModel : ImmobilizationCommandViewModel, IRevalidator
    {
        private readonly IParameter<bool> _isMixParameter;
        private readonly AimForCommandProvider _aimForCommandProvider;

        /// <summary>
        /// Each time the router revalidates a mix parameter, passes the current mix flag, mix
        /// solution value and mix fraction value to the cycle callback.
        /// </summary>
        private sealed class MixSettingsRevalidator : IRevalidator
        {
            private readonly CommandLigandAimForViewModel _viewModel;
            private readonly ICycleViewModelCallback _cycleViewModelCallback;
            private bool _isRevalidating; // To avoid endless loop.

            public MixSettingsRevalidator(CommandLigandAimForViewModel viewModel, ICycleViewModelCallback cycleViewModelCallback)
            {
                _viewModel = viewModel;
                _cycleViewModelCallback = cycleViewModelCallback;
            }

            public void Revalidate()
            {
                // A nested call made while the callback is still running returns at once, so a
                // callback that in turn revalidates the mix parameters cannot re-enter here.
                if (_isRevalidating)
                {
                    return;
                }

                _isRevalidating = true;
                try
                {
                    _cycleViewModelCallback.OnMixSettingsChanged(_viewModel.IsMix, _viewModel.MixSolutionViewModel.Value, _viewModel.MixFractionViewModel.Value);
                }
                finally
                {
                    // The flag is cleared in finally. Otherwise an exception thrown by the
                    // callback would leave every later Revalidate call skipped.
                    _isRevalidating = false;
                }
            }
        }

        /// <summary>
        /// True if the target level, mix fraction or mix solution view model reports an error.
        /// </summary>
        public override bool HasErrors => AimForTargetLevelViewModel.HasErrors || MixFractionViewModel.HasErrors || MixSolutionViewModel.HasErrors;
        public IntegerParameterViewModel AimForTargetLevelViewModel { get; }
        public bool Is8NeedleFamily { get; }

        public bool IsMix
        {
            get { return _isMixParameter.Get(); }
            set
            {
                _isMixParameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(IsMix));
                OnMixChanged();
            }
        }

        /// <summary>
        /// True only while mixing is on and both mix fields are free of errors.
        /// </summary>
        public bool IsRatioDefined => IsMix && !MixFractionViewModel.HasErrors && !MixSolutionViewModel.HasErrors;

        /// <summary>
        /// A MixFraction of 25 in the model gives "75 : 25", formatted with the current culture.
        /// </summary>
        public string MixRatio => (100 - Model.MixFraction).ToString(System.Globalization.CultureInfo.CurrentCulture) + " : " +
                                  Model.MixFraction.ToString(System.Globalization.CultureInfo.CurrentCulture);

        public IntegerParameterViewModel MixFractionViewModel { get; }
        public SolutionParameterViewModel MixSolutionViewModel { get; }

        public IList<TargetChannelChoiceViewModel> TargetChannelChoices => _aimForCommandProvider.TargetChannelChoices;
        /// <summary>
        /// The null-conditional makes a null list compare as false: a null list or one choice gives
        /// false, and two or more choices give true.
        /// </summary>
        public bool MultipleTargetChannelChoices => _aimForCommandProvider.TargetChannelChoices?.Count > 1;

        /// <summary>
        /// Reads and writes the provider's selection directly; setting it raises no property
        /// notification from this class.
        /// </summary>
        public TargetChannelChoiceViewModel SelectedTargetChannelChoice
        {
            get => _aimForCommandProvider.SelectedTargetChannelChoice;
            set => _aimForCommandProvider.SelectedTargetChannelChoice = value;
        }

        public IList<TargetFlowCellChoiceViewModel> TargetFlowCellChoices => _aimForCommandProvider.TargetFlowCellChoices;

        public TargetFlowCellChoiceViewModel SelectedTargetFlowCellChoice
        {
            get => _aimForCommandProvider.SelectedTargetFlowCellChoice;
            set => _aimForCommandProvider.SelectedTargetFlowCellChoice = value;
        }

        /// <summary>
        /// True when the model's flow path has more than one flow cell; with a single cell there is
        /// nothing to choose.
        /// </summary>
        public bool ShowTargetFlowCellChoices => this.Model.FlowPathValue.FlowCellsInOrder.Length > 1;

        public CommandLigandAimForViewModel(
            IParameterContext parameterContext,
            ParameterModelsFactory parameterModelsFactory,
            ParameterViewModelsFactory parameterViewModelsFactory,
            BaseImmobilizationCommand baseImmobilizationCommand,
            FlowPathCommandViewModel flowPathViewModel,
            CommandCommentViewModel commandCommentViewModel,
            IPositioningGroups positioningGroups,
            bool isCustomMethod,
            bool is8NeedleFamily,
            AimForCommandProvider aimForCommandProvider,
            LockState lockState,
            IParametersValidationRouter validationRouter,
            ICycleViewModelCallback cycleViewModelCallback,
            ICommandColorProvider colorProvider) : base(baseImmobilizationCommand, flowPathViewModel, commandCommentViewModel, positioningGroups, isCustomMethod, lockState, validationRouter, colorProvider)
        {
            _isMixParameter = parameterContext.GetParameter<bool>(ParameterIds.IsMix);

            AimForTargetLevelViewModel = parameterViewModelsFactory.CreateIntegerParameter(
                parameterModelsFactory.CreateIntegerParameter(ParameterIds.TargetLevel));
            MixFractionViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.MixFraction));
            MixSolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.MixSolution));

            Is8NeedleFamily = is8NeedleFamily;
            _aimForCommandProvider = aimForCommandProvider;

            // One instance is shared by all three registrations below, so its re-entry flag guards
            // calls that arrive through any of the keys.
            var mixSettingsRevalidator = new MixSettingsRevalidator(this, cycleViewModelCallback);

            validationRouter.Register(MixFractionViewModel.ParameterKey, this, mixSettingsRevalidator);
            validationRouter.Register(MixSolutionViewModel.ParameterKey, this, mixSettingsRevalidator);
            // Changing IsMix reaches the mix fraction and mix solution view models as well as this
            // class and the mix settings revalidator.
            validationRouter.Register(_isMixParameter.Key, MixFractionViewModel, MixSolutionViewModel, this, mixSettingsRevalidator);

            // Runs one revalidation pass once all registrations are in place.
            validationRouter.Revalidate();
        }

        /// <summary>
        /// Only re-announces the two computed ratio properties. Passing the mix settings to the
        /// cycle callback is done by MixSettingsRevalidator, which is registered for the same keys.
        /// </summary>
        public void Revalidate()
        {
            PropertyChanger.RaisePropertyChanged(nameof(IsRatioDefined));
            PropertyChanger.RaisePropertyChanged(nameof(MixRatio));
        }

        /// <summary>
        /// The provider is refreshed first, so bindings that react to the notifications read the
        /// new lists and selections. The flow cell flag is re-announced as well, although it reads
        /// the model's flow path rather than the provider.
        /// </summary>
        public void RefreshValues()
        {
            _aimForCommandProvider.RefreshValues();
            PropertyChanger.RaisePropertyChanged(nameof(SelectedTargetChannelChoice));
            PropertyChanger.RaisePropertyChanged(nameof(TargetChannelChoices));
            PropertyChanger.RaisePropertyChanged(nameof(MultipleTargetChannelChoices));

            PropertyChanger.RaisePropertyChanged(nameof(SelectedTargetFlowCellChoice));
            PropertyChanger.RaisePropertyChanged(nameof(TargetFlowCellChoices));
            PropertyChanger.RaisePropertyChanged(nameof(ShowTargetFlowCellChoices));
        }

    }
}
