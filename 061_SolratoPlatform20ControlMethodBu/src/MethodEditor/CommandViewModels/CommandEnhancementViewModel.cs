/*
 * Builds the editor for an enhancement command, and CommandCaptureViewModel reuses it as its
 * Settings. It covers predip, solution, concentration, contact time, flow rate and molecular
 * weight. Each value is created separately from its is-variable flag and then paired with it by
 * LinkIsVariable. Comment and flow path are passed through from the caller and the context.
 */
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    /// <summary>
    /// The enhancement view model.
    /// </summary>
    public sealed class CommandEnhancementViewModel : CommandContextViewModel
    {
        /// <summary>
        /// Gets the predip settings
        /// </summary>
        public BooleanParameterViewModel UsePredip { get; }

        /// <summary>
        /// Gets if solution is a variable.
        /// </summary>
        public BooleanParameterViewModel IsSolutionVariable { get; }

        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsConcentrationVariable { get; }
        public NumberWithUnitViewModel Concentration { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        public NumberWithUnitViewModel MolecularWeight { get; }
        public ICommandCommentViewModel Comment { get; }

        public FlowPathCommandViewModel FlowPath { get; }

        /// <summary>
        /// Unlike the analyte editor, no predip or mix gate is read here, so predip stays as the
        /// factory creates it.
        /// </summary>
        public CommandEnhancementViewModel(CommandFormContext context, ICommandCommentViewModel comment) : base(context)
        {
            // All settings resolve their parameter ids against this one context through its
            // factory.
            CommandLevelFactory factory = context.ViewModelFactory;

            //Predip
            UsePredip = factory.CreatePredip(ParameterIds.UsePredipPosition, PositionGroupType.GeneralPredip, "Predip");

            // Uses PositionRowType.Injection for the solution flag, the same as the analyte and
            // dual injection editors.
            IsSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            Solution = factory.CreateSolutionWithControlSelection(ParameterIds.Solution);
            factory.LinkIsVariable(IsSolutionVariable, Solution);

            //Concentration
            IsConcentrationVariable = factory.CreateBoolean(ParameterIds.IsConcentrationVariable);
            // Concentration uses the same parameter ids as the analyte editor.
            Concentration = factory.CreateConcentration(ParameterIds.Concentration);
            factory.LinkIsVariable(IsConcentrationVariable, Concentration);

            //Kinetics
            IsContactTimeVariable = factory.CreateBoolean(ParameterIds.IsContactTimeVariable);
            // Contact time is an integer in "s", the same id and unit the analyte editor gets from
            // its tuple call.
            ContactTime = factory.CreateInteger(ParameterIds.ContactTime, "s");
            factory.LinkIsVariable(IsContactTimeVariable, ContactTime);

            IsFlowRateVariable = factory.CreateBoolean(ParameterIds.IsFlowRateVariable);
            // Flow rate is an integer in "µl/min".
            FlowRate = factory.CreateInteger(ParameterIds.FlowRate, "µl/min");
            factory.LinkIsVariable(IsFlowRateVariable, FlowRate);

            IsMolecularWeightVariable = factory.CreateBoolean(ParameterIds.IsMolecularWeightVariable);
            // Molecular weight is a double in "Da", while contact time and flow rate are integers.
            MolecularWeight = factory.CreateDouble(ParameterIds.MolecularWeight, "Da");
            factory.LinkIsVariable(IsMolecularWeightVariable, MolecularWeight);

            Comment = comment;
            // The flow path instance shared through the context, not one built for this command.
            FlowPath = context.FlowPathCommandViewModel;
        }
    }
}
