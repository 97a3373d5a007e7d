/*
 * Builds the editor form for an inject-and-elute command. The constructor takes every parameter
 * view model from the context's factory, so the class holds no logic beyond this wiring. Most
 * values come as a pair: an is-variable flag plus the value itself. Each pair is tied together
 * through the factory's LinkIsVariable, either by an explicit call or inside
 * CreateIsVariableAndInteger. The repetition count is a combo box whose changes call back into the
 * context. The comment and custom-variable support are taken from outside rather than created
 * here.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using System;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public sealed class CommandInjectAndEluteViewModel : CommandContextViewModel
    {
        public BooleanParameterViewModel IsSolutionVariable { get; }
        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsConcentrationVariable { get; }
        public NumberWithUnitViewModel Concentration { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public BooleanParameterViewModel IsWashSolutionIaeVariable { get; }
        public SolutionParameterViewModel WashSolutionIae { get; }
        public BooleanParameterViewModel IsElutionSolutionVariable { get; }
        public SolutionParameterViewModel ElutionSolution { get; }
        public BooleanParameterViewModel IsDepositionSolutionVariable { get; }
        public SolutionParameterViewModel DepositionSolution { get; }
        public BooleanParameterViewModel IsDepositionVolumeVariable { get; }
        public NumberWithUnitViewModel DepositionVolume { get; }        
        public BooleanParameterViewModel IsIncubationTimeVariable { get; }
        public NumberWithUnitViewModel IncubationTime { get; }
        public BooleanParameterViewModel IsRepetitionsVariable { get; }
        public ComboBoxParameterViewModel<int> Repetitions { get; }
        public ICommandCommentViewModel Comment { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        public CommandInjectAndEluteViewModel(CommandFormContext context, ICommandCommentViewModel comment) : base(context)
        {
            // Every parameter below is built by this one factory from the context, so the
            // ParameterIds passed in decide which stored values each view model reads and writes.
            var f = context.ViewModelFactory;
            // The analyte flag uses PositionRowType.Injection, while the wash, elution and
            // deposition flags below use the Wash, Elution and Deposition row types. Only this
            // solution is built with the control-selection variant; the three later solutions use
            // plain CreateSolution.
            IsSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            Solution = f.CreateSolutionWithControlSelection(ParameterIds.AnalyteSolution);
            f.LinkIsVariable(IsSolutionVariable, Solution);
            // Concentration is created and linked in two steps, while contact time and flow rate
            // just below use CreateIsVariableAndInteger, which returns flag and value together as
            // a tuple with the unit s or µl/min.
            IsConcentrationVariable = f.CreateBoolean(ParameterIds.IsConcentrationVariable);
            Concentration = f.CreateConcentration(ParameterIds.Concentration);
            f.LinkIsVariable(IsConcentrationVariable, Concentration);
            (IsContactTimeVariable, ContactTime) = f.CreateIsVariableAndInteger(ParameterIds.IsContactTimeVariable, ParameterIds.ContactTime, "s");
            (IsFlowRateVariable, FlowRate) = f.CreateIsVariableAndInteger(ParameterIds.IsFlowRateVariable, ParameterIds.FlowRate, "µl/min");
            // Wash, elution and deposition each follow the same three steps: create the flag with
            // its row type, create the solution, then link them.
            IsWashSolutionIaeVariable = f.CreateBooleanSolution(ParameterIds.IsWashSolutionIaeVariable, PositionRowType.Wash);
            WashSolutionIae = f.CreateSolution(ParameterIds.WashSolutionIae);
            f.LinkIsVariable(IsWashSolutionIaeVariable, WashSolutionIae);
            IsElutionSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsElutionSolutionVariable, PositionRowType.Elution);
            ElutionSolution = f.CreateSolution(ParameterIds.ElutionSolution);
            f.LinkIsVariable(IsElutionSolutionVariable, ElutionSolution);
            IsDepositionSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsDepositionSolutionVariable, PositionRowType.Deposition);
            DepositionSolution = f.CreateSolution(ParameterIds.DepositionSolution);
            f.LinkIsVariable(IsDepositionSolutionVariable, DepositionSolution);
            (IsDepositionVolumeVariable, DepositionVolume) = f.CreateIsVariableAndInteger(ParameterIds.IsDepositionVolumeVariable, ParameterIds.DepositionVolume, "µl");
            (IsIncubationTimeVariable, IncubationTime) = f.CreateIsVariableAndInteger(ParameterIds.IsIncubationTimeVariable, ParameterIds.IncubationTime, "s");
            // The repetitions flag is created on its own, with no LinkIsVariable call naming
            // Repetitions.
            IsRepetitionsVariable = f.CreateBoolean(ParameterIds.IsRepetitionsVariable);
            // Enumerable.Range(1, 10) starts at 1 and counts ten values, so the choices are 1
            // through 10. The callback ignores the chosen value and only calls
            // context.RefreshCycles.
            Repetitions = f.CreateComboBox(ParameterIds.Repetitions, Enumerable.Range(1, 10), _ => context.RefreshCycles());

            // Comment and custom variables are not made by the factory; they are stored exactly as
            // handed in by the caller and the context.
            this.Comment = comment;
            this.CustomVariables = context.CustomVariables;
        }
    }
}
