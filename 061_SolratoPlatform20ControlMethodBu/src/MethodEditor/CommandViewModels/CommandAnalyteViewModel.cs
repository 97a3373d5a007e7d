/*
 * Builds the editing state for an analyte command from one command form context, creating each
 * setting through the context's factory and pairing most values with a boolean that marks them as
 * variables. Two context parameters act as gates for predip and mix. The injection type combo box
 * gets OnInjectionTypeChanged as its change handler, and the constructor also calls that handler
 * once at the end. That final call comes after MixSettingsViewModel exists, because the handler
 * reads MixSettingsViewModel.IsMix. Each call re-applies both gates and then runs UpdateControls.
 */
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Resources.Components.Selection;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public class CommandAnalyteViewModel : CommandContextViewModel
    {
        /// <summary>
        /// Gate read from the context's IsPredipEnabled parameter; its current value is fetched on
        /// every injection type change rather than cached.
        /// </summary>
        readonly IParameter<bool> _isPredipEnabledParameter;
        /// <summary>
        /// Gate for the mix option, read the same way as the predip gate each time the handler
        /// runs.
        /// </summary>
        readonly IParameter<bool> _isMixEnabledParameter;

        /// <summary>
        /// Gets the predip settings
        /// </summary>
        public BooleanParameterViewModel UsePredip { get; }

        /// <summary>
        /// Gets if the <see cref="Solution"/>is a variable.
        /// </summary>
        public BooleanParameterViewModel IsSolutionVariable { get; }

        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsConcentrationVariable { get; }
        public NumberWithUnitViewModel Concentration { get; }
        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        public NumberWithUnitViewModel MolecularWeight { get; }
        public BooleanParameterViewModel IsDilutionVariable { get; }
        public NumberWithUnitViewModel Dilution { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public BooleanParameterViewModel IsDissociationTimeVariable { get; }
        public NumberWithUnitViewModel DissociationTime { get; }
        public ICommandCommentViewModel Comment { get; }

        public FlowPathCommandViewModel FlowPath { get; }

        /// <summary>
        /// Gets the solution dissolving method, direct or dilute.
        /// </summary>
        public ComboBoxParameterViewModel<InjectionType> InjectType { get; }


        /// <summary>
        /// The mix view model
        /// </summary>
        public MixSettingsViewModel MixSettingsViewModel { get; }

        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        /// <summary>
        /// Exposed exactly as passed to the constructor.
        /// </summary>
        public bool IsDilutionSupported { get; }

        /// <summary>
        /// Creates a new instance of a command analyte view model
        /// </summary>
        public CommandAnalyteViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel, IReadOnlyCollection<InjectionType> injectionTypes,
            bool isDilutionSupported) :
            base(context)
        {
            Comment = commandCommentViewModel;
            FlowPath = context.FlowPathCommandViewModel;
            IsDilutionSupported = isDilutionSupported;

            // The same custom variable support instance held by the context, not a new one.
            CustomVariables = context.CustomVariables;

            // Both gates are looked up by parameter id on the context before any handler call, so
            // OnInjectionTypeChanged can read them.
            _isPredipEnabledParameter = context.GetParameter<bool>(ParameterIds.IsPredipEnabled);
            _isMixEnabledParameter = context.GetParameter<bool>(ParameterIds.IsMixEnabled);

            // Every setting below is created through this one factory, so all of them resolve
            // their parameter ids against this context.
            CommandLevelFactory factory = context.ViewModelFactory;

            //Concentration
            UsePredip = factory.CreatePredip(ParameterIds.UsePredipPosition, PositionGroupType.GeneralPredip, "Predip");

            // The flag and its value are created separately here and paired explicitly by
            // LinkIsVariable, whereas the tuple calls below return the pair from one call.
            IsConcentrationVariable = factory.CreateBoolean(ParameterIds.IsConcentrationVariable);
            Concentration = factory.CreateConcentration(ParameterIds.Concentration);
            factory.LinkIsVariable(IsConcentrationVariable, Concentration);

            (IsMolecularWeightVariable, MolecularWeight) = factory.CreateIsVariableAndDouble(ParameterIds.IsMolecularWeightVariable, ParameterIds.MolecularWeight, "Da");
            (IsDilutionVariable, Dilution) = factory.CreateIsVariableAndDouble(ParameterIds.IsDilutionFactorVariable, ParameterIds.Dilution, null);
            // Choices come only from the injectionTypes passed in, in their given order, each
            // labelled with the text EnumFormatter produces for that value. OnInjectionTypeChanged
            // is handed in as the callback for selection changes.
            InjectType = factory.CreateComboBox(ParameterIds.InjectionType, injectionTypes.Select(t => new TextOption<InjectionType>(t,
                EnumFormatter.TypeToString(typeof(InjectionType), t.ToString()))), OnInjectionTypeChanged);

            //Solution Concentration
            IsSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            // The solution selector uses PositionRowType.Injection for its variable flag, and
            // LinkIsVariable then pairs the two.
            Solution = factory.CreateSolutionWithControlSelection(ParameterIds.Solution);
            factory.LinkIsVariable(IsSolutionVariable, Solution);

            //Kinetics 
            (IsContactTimeVariable, ContactTime) = factory.CreateIsVariableAndInteger(ParameterIds.IsContactTimeVariable, ParameterIds.ContactTime, "s");
            (IsFlowRateVariable, FlowRate) = factory.CreateIsVariableAndInteger(ParameterIds.IsFlowRateVariable, ParameterIds.FlowRate, "µl/min");
            (IsDissociationTimeVariable, DissociationTime) = factory.CreateIsVariableAndInteger(ParameterIds.IsDissociationTimeVariable, ParameterIds.DissociationTime, "s");

            //Mix Settings
            MixSettingsViewModel = new MixSettingsViewModel(context);


            //Refresh the current selection to set value correctly
            OnInjectionTypeChanged(InjectType.Choices.SelectedValue);
        }

        /// <summary>
        /// Re-applies the predip and mix gates and then refreshes the controls.
        /// </summary>
        void OnInjectionTypeChanged(InjectionType type)
        {
            // The AND can only clear the predip choice, never set it: Value true with the gate
            // false gives false, and Value false with the gate true stays false.
            UsePredip.Value &= _isPredipEnabledParameter.Get();
            // When the gate is off, the user cannot turn predip back on, which matches the value
            // just cleared.
            UsePredip.IsEnabled = _isPredipEnabledParameter.Get();
            // Only the enabled state of mix follows its gate, and its value is left as it is,
            // unlike predip above.
            MixSettingsViewModel.IsMix.IsEnabled = _isMixEnabledParameter.Get();

            // Runs last, after both gates have been applied.
            UpdateControls();
        }

    }
}
