/*
 * Builds the parameter view models for a command form and registers each one with a shared refresh
 * aggregate. Most Create methods follow the same path: ParameterModelsFactory makes a model for
 * the parameter id, ParameterViewModelsFactory wraps it, and the result is added to AllControls so
 * a later Refresh reaches it. The boolean overloads that take a reaction skip the model factory.
 * They wrap the context's raw parameter so that each value change calls back into ValueChanges.
 * The Link methods tie an existing check box to the visibility or enabled state of another
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.Resources.Components.Selection;



namespace Solrato.Platform20.Control.MethodBuilderPresentation.Models
{
    /// <summary>
    /// Factory to be used by command forms.
    /// The factory will contain things that are immutable for all commands: such as the parameter router and the parameter model factory.
    /// </summary>
    public sealed class CommandLevelFactory
    {
        public CommandLevelFactory(
            IParametersValidationRouter validationRouter
            , IParameterContext parameterContext
            , ConcentrationUnitFactory concentrationUnitFactory 
            , AggregateRefreshable refreshables
            , IControlsHandler controlsHandler
            , IPredipAndMixValueChange valueChanges
            , LockState lockState)
        {
            ValidationRouter = validationRouter ?? throw new ArgumentNullException(nameof(validationRouter));
            ParameterContext = parameterContext ?? throw new ArgumentNullException(nameof(parameterContext));
            ConcentrationUnitFactory = concentrationUnitFactory ?? throw new ArgumentNullException(nameof(concentrationUnitFactory));
            AllControls = refreshables ?? throw new ArgumentNullException(nameof(refreshables));
            ControlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
            ValueChanges = valueChanges ?? throw new ArgumentNullException(nameof(valueChanges));
            LockState = lockState;

            // Both factories are created once per instance, so every control built here shares the
            // same parameter context, lock state and controls handler.
            ModelFactory = new ParameterModelsFactory(ParameterContext, new ParameterMaxLengthProvider());
            ViewModelFactory = new ParameterViewModelsFactory(ValidationRouter, lockState, ControlsHandler);
        }

        IParametersValidationRouter ValidationRouter { get; }
        IParameterContext ParameterContext { get; }
        ConcentrationUnitFactory ConcentrationUnitFactory { get; }
        AggregateRefreshable AllControls { get; }
        IControlsHandler ControlsHandler { get; }
        public IPredipAndMixValueChange ValueChanges { get; }
        LockState LockState { get; }
        ParameterModelsFactory ModelFactory { get; }
        ParameterViewModelsFactory ViewModelFactory { get; }

        /// <summary>
        /// Creates the model, wraps it in a view model, switches the binding trigger and registers
        /// the result. The double, string, solution and solution-and-control methods follow the
        /// same order.
        /// </summary>
        public IntegerParameterViewModel CreateInteger(string parameterId)
        {
            var model = ModelFactory.CreateIntegerParameter(parameterId);
            var viewModel = ViewModelFactory.CreateIntegerParameter(model);
            // With PropertyChanged, the WPF binding writes to the source on every change of the
            // bound property, rather than when focus is lost.
            viewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel);
            return viewModel;
        }

        public NumberWithUnitViewModel CreateInteger(string parameterId, string unit)
            => new NumberWithUnitViewModel(CreateInteger(parameterId), unit);

        public DoubleParameterViewModel CreateDouble(string parameterId)
        {
            var model = ModelFactory.CreateDoubleParameter(parameterId);
            var viewModel = ViewModelFactory.CreateDoubleParameter(model);
            viewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel);
            return viewModel;
        }

        public NumberWithUnitViewModel CreateDouble(string parameterId, string unit)
            => new NumberWithUnitViewModel(CreateDouble(parameterId), unit);

        public StringParameterViewModel CreateString(string parameterId)
        {
            var model = ModelFactory.CreateStringParameter(parameterId);
            var viewModel = ViewModelFactory.CreateStringParameter(model);
            viewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Unlike the other creators, this leaves the binding trigger unchanged; text may stay
        /// null.
        /// </summary>
        public BooleanParameterViewModel CreateBoolean(string parameterId, string text = null)
        {
            var model = ModelFactory.CreateBooleanParameter(parameterId);
            var viewModel = ViewModelFactory.CreateBooleanParameter(model);
            viewModel.Text = text;
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Uses ParameterContext directly instead of ModelFactory, so the onValueChange reaction is
        /// attached to the parameter itself. Any change to the value then runs it.
        /// </summary>
        public BooleanParameterViewModel CreateBoolean(string parameterId, IValueChangeReaction<bool> onValueChange)
        {
            var parameter = ParameterContext.GetParameter<bool>(parameterId);
            var model = new BooleanParameterModel(parameter.WithReaction(onValueChange.OnValueChange));
            var viewModel = ViewModelFactory.CreateBooleanParameter(model);
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Mix check box; toggling it sets up or removes the command's mix groups.
        /// </summary>
        public BooleanParameterViewModel CreateIsMix(string parameterId, string text)
        {
            // The text is set after creation because the reaction overload of CreateBoolean takes
            // no text.
            var viewModel = CreateBoolean(parameterId, ValueChanges.IsMixChange);
            viewModel.Text = text;
            return viewModel;
        }

        /// <summary>
        /// Check box for a predip position; toggling it gives the command a predip group of the
        /// given type, or takes it away.
        /// </summary>
        public BooleanParameterViewModel CreatePredip(string parameterId, PositionGroupType predipType, string text)
        {
            var viewModel = CreateBoolean(parameterId, ValueChanges.PredipChange(predipType));
            viewModel.Text = text;
            return viewModel;
        }

        /// <summary>
        /// Each change of this check box goes to the handler that ValueChanges returns for the
        /// given row type.
        /// </summary>
        public BooleanParameterViewModel CreateBooleanSolution(string parameterId, PositionRowType rowType)
            => CreateBoolean(parameterId, ValueChanges.ClearSolutionsInCycle(rowType));

        public SolutionParameterViewModel CreateSolution(string parameterId)
        {
            var model = ModelFactory.CreateSolutionParameter(parameterId);
            var viewModel = ViewModelFactory.CreateSolutionParameter(model);
            viewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel);
            return viewModel;
        }

        public SolutionAndControlParameterViewModel CreateSolutionAndControl(string parameterId)
        {
            var model = ModelFactory.CreateSolutionAndControlParameter(parameterId);
            var viewModel = ViewModelFactory.CreateSolutionAndControlParameter(model);
            viewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// The number accepts exponent notation. The unit selector is registered twice: once with
        /// the concentration unit refresher inside ConcentrationUnitFactory, and once in
        /// AllControls below.
        /// </summary>
        public NumberWithUnitViewModel CreateConcentration(string parameterId)
        {
            var numberViewModel = CreateDouble(parameterId);
            numberViewModel.IsExponentAllowed = true;
            var concentrationViewModel = CreateConcentrationUnit();
            return new NumberWithUnitViewModel(numberViewModel, concentrationViewModel);
        }

        /// <summary>
        /// Adding the selector here as well means RefreshAll reaches it, not only
        /// RefreshConcentrationUnits.
        /// </summary>
        UnitViewModel CreateConcentrationUnit()
        {
            UnitViewModel viewModel = ConcentrationUnitFactory.Create();
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// The lock flags are read once, at creation. The onValueChange reaction runs on each value
        /// change of the parameter.
        /// </summary>
        public ComboBoxParameterViewModel<T> CreateComboBox<T>(string parameterId, IEnumerable<T> choices, Action<T> onValueChange)
        {
            var viewModel = new ComboBoxParameterViewModel<T>(ParameterContext.GetParameter<T>(parameterId).WithReaction(onValueChange), choices);
            viewModel.Choices.IsLocked = LockState.IsLocked;
            viewModel.Choices.IsLockable = LockState.IsLockable;
            AllControls.Add(viewModel);
            return viewModel;
        }
        
        public ComboBoxParameterViewModel<T> CreateComboBox<T>(string parameterId, IEnumerable<TextOption<T>> choices, Action<T> onValueChange)
        {
            var viewModel = new ComboBoxParameterViewModel<T>(ParameterContext.GetParameter<T>(parameterId).WithReaction(onValueChange), choices);
            viewModel.Choices.IsLocked = LockState.IsLocked;
            viewModel.Choices.IsLockable = LockState.IsLockable;
            AllControls.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Both inner view models are added to AllControls, but only the solution name gets the
        /// PropertyChanged trigger.
        /// </summary>
        public SolutionAndControlViewModel CreateSolutionWithControlSelection(string parameterId)
        {
            var model = ModelFactory.CreateSolutionAndControlParameter(parameterId);
            var viewModel = ViewModelFactory.CreateFusedSolutionAndControl(model);
            viewModel.SolutionNameViewModel.Trigger = UpdateSourceTrigger.PropertyChanged;
            AllControls.Add(viewModel.SolutionNameViewModel);
            AllControls.Add(viewModel.ControlTypeViewModel);
            return viewModel;
        }

        /// <summary>
        /// This links only the numeric part; the unit part is not passed on.
        /// </summary>
        public void LinkIsEnabled(BooleanParameterViewModel isVariable, NumberWithUnitViewModel viewModel)
            => LinkIsEnabled(isVariable, viewModel.Value);

        public void LinkIsVariable(BooleanParameterViewModel isVariable, NumberWithUnitViewModel viewModel) 
            => LinkIsVariable(isVariable, viewModel.Value);

        /// <summary>
        /// Links both halves, so one check box governs the solution name and the control type
        /// together.
        /// </summary>
        public void LinkIsVariable(BooleanParameterViewModel isVariable, SolutionAndControlViewModel viewModel)
        {
            LinkIsVariable(isVariable, viewModel.SolutionNameViewModel);
            LinkIsVariable(isVariable, viewModel.ControlTypeViewModel);
        }

        public void LinkIsVariable(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
            => ViewModelFactory.LinkIsVariable(isVariable, viewModel);

        public void LinkIsEnabled(BooleanParameterViewModel isVariable, IVisibilityControl viewModel)
            => ViewModelFactory.LinkIsEnabled(isVariable, viewModel);

        /// <summary>
        /// Creates a text-less check box and a number with a fixed unit label, then links them so
        /// the check box controls the number's variable state. CreateIsVariableAndInteger does the
        /// same for an integer.
        /// </summary>
        public (BooleanParameterViewModel isVariable, NumberWithUnitViewModel) CreateIsVariableAndDouble(string isVariable, string number, string unit)
        {
            var viewModel1 = CreateBoolean(isVariable);
            var viewModel2 = CreateDouble(number, unit);
            LinkIsVariable(viewModel1, viewModel2);
            return (viewModel1, viewModel2);
        }

        public (BooleanParameterViewModel isVariable, NumberWithUnitViewModel) CreateIsVariableAndInteger(string isVariable, string number, string unit)
        {
            var viewModel1 = CreateBoolean(isVariable);
            var viewModel2 = CreateInteger(number, unit);
            LinkIsVariable(viewModel1, viewModel2);
            return (viewModel1, viewModel2);
        }
    }
}
