/*
 * Builds the editor form for a single-cycle kinetics command. It offers a predip option, a combo
 * box for how many concentrations run in one cycle, the analyte solution, contact time,
 * dissociation time, flow rate and molecular weight. Each value apart from the combo box and
 * predip has an is-variable flag. The last four pairs come from combined factory calls that create
 * flag and value together, while the solution pair is created and linked in two steps. Flow path
 * and custom variables come from the context, and the comment view model is passed in.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using System;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public class CommandSingleCycleKineticsViewModel : CommandContextViewModel
    {
        public BooleanParameterViewModel UsePredip { get; }
        public ComboBoxParameterViewModel<int> ConcentrationsPerCycle { get; }
        public BooleanParameterViewModel IsSolutionVariable { get; }
        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }
        public BooleanParameterViewModel IsDissociationTimeVariable { get; }
        public NumberWithUnitViewModel DissociationTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        public NumberWithUnitViewModel MolecularWeight { get; }
        public FlowPathCommandViewModel FlowPath { get; }
        public ICommandCommentViewModel Comment { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        public CommandSingleCycleKineticsViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel) : base(context)
        {
            this.FlowPath = context.FlowPathCommandViewModel;
            this.Comment = commandCommentViewModel;
            this.CustomVariables= context.CustomVariables;

            var f = context.ViewModelFactory;
            // Same predip setup as the regeneration command: GeneralPredip group, label Predip.
            UsePredip = f.CreatePredip(ParameterIds.UsePredipPosition, MethodBuilderModel.Factories.PositionGroupType.GeneralPredip, "Predip");
            // Enumerable.Range(2, 8) counts eight values from 2, so the choices are 2 through 9.
            // Changing the selection calls context.RefreshCycles and ignores the chosen value.
            ConcentrationsPerCycle = f.CreateComboBox(ParameterIds.ConcentrationsPerCycle, Enumerable.Range(2, 8), _ => context.RefreshCycles());
            
            // The solution flag uses the Injection row type, and the solution offers control
            // selection, as in the other command forms.
            IsSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            Solution = f.CreateSolutionWithControlSelection(ParameterIds.Solution);
            f.LinkIsVariable(IsSolutionVariable, Solution);

            (IsContactTimeVariable, ContactTime) = f.CreateIsVariableAndInteger(ParameterIds.IsContactTimeVariable, ParameterIds.ContactTime, "s");
            (IsDissociationTimeVariable, DissociationTime) = f.CreateIsVariableAndInteger(ParameterIds.IsDissociationTimeVariable, ParameterIds.DissociationTime, "s");
            (IsFlowRateVariable, FlowRate) = f.CreateIsVariableAndInteger(ParameterIds.IsFlowRateVariable, ParameterIds.FlowRate, "µl/min");
            (IsMolecularWeightVariable , MolecularWeight) = f.CreateIsVariableAndDouble(ParameterIds.IsMolecularWeightVariable, ParameterIds.MolecularWeight, "Da");
        }
    }
}
