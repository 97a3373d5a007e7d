/*
 * Builds the editor form for a regeneration command. It offers a predip option, a solution with
 * control selection, contact time and flow rate each paired with an is-variable flag, and a
 * high-viscosity checkbox. All parameter view models come from the context's factory; the comment
 * view model is passed in and the flow path is taken from the context.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public sealed class CommandRegenerationViewModel : CommandContextViewModel
    {
        public BooleanParameterViewModel UsePredip { get; }

        public BooleanParameterViewModel IsSolutionVariable { get; }
        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public BooleanParameterViewModel IsHighViscosity { get; }
        public ICommandCommentViewModel Comment { get; }
        public FlowPathCommandViewModel FlowPath { get; }

        public CommandRegenerationViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel) : base(context)
        {
            this.Comment = commandCommentViewModel;
            this.FlowPath = context.FlowPathCommandViewModel;
            var f = context.ViewModelFactory;
            // The predip option is tied to the GeneralPredip position group and labelled Predip.
            UsePredip = f.CreatePredip(ParameterIds.UsePredipPosition, MethodBuilderModel.Factories.PositionGroupType.GeneralPredip, "Predip");
            IsSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            Solution = f.CreateSolutionWithControlSelection(ParameterIds.Solution);
            // Contact time and flow rate below follow the same pattern as the solution: the value
            // is created next to its flag and linked with LinkIsVariable, as integers in s and
            // µl/min.
            f.LinkIsVariable(IsSolutionVariable, Solution);

            IsContactTimeVariable = f.CreateBoolean(ParameterIds.IsContactTimeVariable);
            ContactTime = f.CreateInteger(ParameterIds.ContactTime, "s");
            f.LinkIsVariable(IsContactTimeVariable, ContactTime);

            IsFlowRateVariable = f.CreateBoolean(ParameterIds.IsFlowRateVariable);
            FlowRate = f.CreateInteger(ParameterIds.FlowRate, "µl/min");
            f.LinkIsVariable(IsFlowRateVariable, FlowRate);

            IsHighViscosity = f.CreateBoolean(ParameterIds.HighViscousity);
            // The checkbox label is set here rather than by the factory.
            IsHighViscosity.Text = "High viscosity solution";
            // The only parameter this form registers: the context's own ValidationRouter is passed
            // as the IRevalidator for the high-viscosity key, rather than this view model.
            context.ValidationRouter.Register(IsHighViscosity.ParameterKey, context.ValidationRouter);
        }
    }
}
