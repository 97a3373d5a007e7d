/*
 * Builds parameter view models and registers each with an IParametersValidationRouter under its
 * ParameterKey. The factory passes its single LockState to every parameter and control view model
 * it constructs, and value and flag automation ids are taken from the models' ParameterId.
 * Variants carrying an is-variable or is-enabled flag model also register the router itself under
 * the flag's key. The Link methods add SetIsVariable or SetIsEnabled objects under a flag's key;
 * their Revalidate shows or hides another view model from the flag's value. Composite methods such
 * as the fused solution-and-control one call the simpler create methods first and then register
 * the result.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Creates instance of various ParameterViewModels. While doing so, the ViewModels are registered in the given validation router.
    /// </summary>
    public sealed class ParameterViewModelsFactory
    {
        private readonly IParametersValidationRouter _validationRouter;
        private readonly LockState _lockState;
        private readonly IControlsHandler _controlsHandler;

        /// <summary>
        /// controlsHandler is required because CreateControl passes it on; a null one fails here
        /// rather than later.
        /// </summary>
        public ParameterViewModelsFactory(IParametersValidationRouter validationRouter, LockState lockState, IControlsHandler controlsHandler)
        {
            _validationRouter = validationRouter;
            _lockState = lockState;
            _controlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
        }

        /// <summary>
        /// The simple create methods all share this shape: build with the shared lock state,
        /// register under ParameterKey, return.
        /// </summary>
        public StringParameterViewModel CreateStringParameter(StringParameterModel model)
        {
            // The model's ParameterId doubles as the automation id.
            var automationId = model.ParameterId;
            var viewModel = new StringParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public IntegerParameterViewModel CreateIntegerParameter(IntegerParameterModel model)
        {
            var automationId = model.ParameterId;
            var viewModel = new IntegerParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public IntegerIsVariableParameterViewModel CreateIntegerIsVariableParameter(IntegerParameterModel model, BooleanParameterModel isVariableParameter)
        {
            var automationId = model.ParameterId;
            var isVariableId = isVariableParameter.ParameterId;
            var viewModel = new IntegerIsVariableParameterViewModel(model, isVariableParameter, _lockState, automationId, isVariableId); 
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            // The router registers itself under the flag's key; no view model for the flag itself
            // is built here.
            _validationRouter.Register(viewModel.IsVariableParameterKey, _validationRouter);
            return viewModel;
        }

        public DoubleIsVariableParameterViewModel CreateDoubleIsVariableParameter(DoubleParameterModel model, BooleanParameterModel isVariableParameter)
        {
            var automationId = model.ParameterId;
            var isVariableId = isVariableParameter.ParameterId;
            var viewModel = new DoubleIsVariableParameterViewModel(model, isVariableParameter, _lockState, automationId, isVariableId); 
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            _validationRouter.Register(viewModel.IsVariableParameterKey, _validationRouter);
            return viewModel;
        }

        public DoubleIsVariableSupportedParameterViewModel CreateDoubleIsVariableSupportedParameter(DoubleParameterModel model, BooleanParameterModel isVariableParameter, bool isSupported)
        {
            var automationId = model.ParameterId;
            var isVariableId = isVariableParameter.ParameterId;
            // The supported-flag automation id is the fixed property name IsSupported rather than
            // a model id, and isSupported is a plain bool with no key, so nothing is registered
            // for it.
            const string isSupportedId = nameof(DoubleIsVariableSupportedParameterViewModel.IsSupported);
            var viewModel = new DoubleIsVariableSupportedParameterViewModel(model, isVariableParameter, isSupported, _lockState, automationId, isVariableId, isSupportedId); 
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            _validationRouter.Register(viewModel.IsVariableParameterKey, _validationRouter);
            return viewModel;
        }

        /// <summary>
        /// Unlike the overload below, this one returns the concentration view model itself and
        /// registers the router under the flag's key.
        /// </summary>
        public ConcentrationParameterViewModel CreateConcentrationParameter(DoubleParameterModel model, BooleanParameterModel isVariableParameter, IUnitDisplayNameProvider concentrationUnitProvider)
        {
            var automationId = model.ParameterId;
            var isVariableId = isVariableParameter.ParameterId;
            var viewModel = new ConcentrationParameterViewModel(model, isVariableParameter, _lockState, automationId, isVariableId, concentrationUnitProvider);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            _validationRouter.Register(viewModel.IsVariableParameterKey, _validationRouter);
            return viewModel;
        }
        
        /// <summary>
        /// Overload without a flag: builds a plain double view model through CreateDoubleParameter,
        /// so that inner view model is registered, then allows exponent input and wraps it with a
        /// unit view; the returned wrapper is not registered itself.
        /// </summary>
        public NumberWithUnitViewModel CreateConcentrationParameter(DoubleParameterModel model, IUnitDisplayNameProvider concentrationUnitProvider)
        {
            var viewModel = CreateDoubleParameter(model);
            viewModel.IsExponentAllowed = true;
            return new NumberWithUnitViewModel(viewModel, new UnitViewModel(concentrationUnitProvider));
        }

        public IntegerIsEnabledParameterViewModel CreateIntegerIsEnabledParameter(IntegerParameterModel model, BooleanParameterModel isEnabledParameter)
        {
            var automationId = model.ParameterId;
            var isEnabledId = isEnabledParameter.ParameterId;
            var viewModel = new IntegerIsEnabledParameterViewModel(model, isEnabledParameter, _lockState, automationId, isEnabledId); 
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            // The enabled flag follows the same pattern as the variable flags: the router is
            // registered under the flag's key.
            _validationRouter.Register(viewModel.IsEnabledParameterKey, _validationRouter);
            return viewModel;
        }

        public DoubleParameterViewModel CreateDoubleParameter(DoubleParameterModel model)
        {
            var automationId = model.ParameterId;
            var viewModel = new DoubleParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public SolutionParameterViewModel CreateSolutionParameter(SolutionParameterModel model)
        {
            var automationId = model.ParameterId;
            var viewModel = new SolutionParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public SolutionIsVariableParameterViewModel CreateSolutionIsVariableParameter(SolutionParameterModel model, BooleanParameterModel isVariableModel)
        {
            var automationId = model.ParameterId;
            var isVariableAutomationId = isVariableModel.ParameterId;
            var viewModel = new SolutionIsVariableParameterViewModel(model, isVariableModel, _lockState, automationId, isVariableAutomationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            _validationRouter.Register(viewModel.IsVariableParameterKey, _validationRouter);
            return viewModel;
        }
        
        public SolutionAndControlParameterViewModel CreateSolutionAndControlParameter(SolutionAndControlParameterModel model)
        {
            var automationId = model.ParameterId;
            var viewModel = new SolutionAndControlParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public BooleanParameterViewModel CreateBooleanParameter(BooleanParameterModel model)
        {
            var automationId = model.ParameterId;
            var viewModel = new BooleanParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }

        public BooleanParameterViewModel CreateBooleanParameter(BooleanParameterModel model, Action<bool> onValueChanged)
        {
            // The view model is built on a new BooleanParameterModel made from
            // model.Parameter.WithReaction(onValueChanged), not on the model passed in.
            model = new BooleanParameterModel(model.Parameter.WithReaction(onValueChanged));
            var automationId = model.ParameterId;
            var viewModel = new BooleanParameterViewModel(model, _lockState, automationId);
            _validationRouter.Register(viewModel.ParameterKey, viewModel);
            return viewModel;
        }
        
        public ControlSelectorViewModel CreateControl(SolutionAndControlParameterModel model)
        {
            // The control selector receives the raw parameter instead of the model and no
            // automation id, and is registered under the model's key directly.
            var control = new ControlSelectorViewModel(model.Parameter, _controlsHandler, _lockState);
            _validationRouter.Register(model.ParameterKey, control);
            return control;
        }

        public SolutionAndControlViewModel CreateFusedSolutionAndControl(SolutionAndControlParameterModel model)
        {
            var solutionAndConcentration = CreateSolutionAndControlParameter(model);
            var controlSelection = CreateControl(model);
            var fusedModel = new SolutionAndControlViewModel(solutionAndConcentration, controlSelection);
            // Each half was registered by its own create method; the pair is then registered
            // together under the model's key as well.
            _validationRouter.Register(model.ParameterKey, solutionAndConcentration, controlSelection);
            return fusedModel;
        }

        public void LinkIsVariable(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
        {
            // The SetIsVariable constructor already applies the current flag to viewModel, then
            // the router is registered under the same key; the linked view model is shown while
            // the flag is false, so flag true hides it.
            _validationRouter.Register(isVariable.ParameterKey, new SetIsVariable(isVariable, viewModel));
            _validationRouter.Register(isVariable.ParameterKey, _validationRouter);
        }

        public void LinkIsEnabled(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
        {
            // Same wiring as LinkIsVariable but with SetIsEnabled, so the linked view model is
            // shown while the flag is true.
            _validationRouter.Register(isVariable.ParameterKey, new SetIsEnabled(isVariable, viewModel));
            _validationRouter.Register(isVariable.ParameterKey, _validationRouter);
        }
    }
}
