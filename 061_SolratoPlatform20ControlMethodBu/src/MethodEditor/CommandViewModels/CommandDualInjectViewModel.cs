/*
 * Builds the editor for a command that injects two solutions. Each injection gets its own child
 * context, 0 or 1, and builds its solution, contact time, concentration, molecular weight and
 * predip settings keyed by its index. Dissociation time and flow rate are shared and come from the
 * parent context's factory. The pre-wash option exists only when allowPreWash is true, so PreWash
 * is null otherwise and anything reading it must allow for that.
 */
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
    /// The dual injection command view model.
    /// </summary>
    public class CommandDualInjectViewModel : CommandContextViewModel
    {
        /// <summary>
        /// Gets the injection a settings
        /// </summary>
        public DualInjectionViewModel InjectionA { get; }

        /// <summary>
        /// Gets the injection b settings
        /// </summary>
        public DualInjectionViewModel InjectionB { get; }

        /// <summary>
        /// Gets if <see cref="FlowRate"/> is a variable.
        /// </summary>
        public BooleanParameterViewModel IsFlowRateVariable { get; }

        /// <summary>
        /// Gets the flow rate
        /// </summary>
        public NumberWithUnitViewModel FlowRate { get; }

        /// <summary>
        /// Gets if is dissociation time is a variable.
        /// </summary>
        public BooleanParameterViewModel IsDissociationTimeVariable { get; }

        /// <summary>
        /// Gets the dissociation time in seconds.
        /// </summary>
        public NumberWithUnitViewModel DissociationTime { get; }

        /// <summary>
        /// Gets the flow path view model.
        /// </summary>
        public FlowPathCommandViewModel FlowPath { get;}


        /// <summary>
        /// The same comment view model is also handed to both injections.
        /// </summary>
        public ICommandCommentViewModel Comment { get; }

        /// <summary>
        /// Null unless allowPreWash was true at construction.
        /// </summary>
        public BooleanParameterViewModel PreWash { get; }

        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        /// <summary>
        /// The base receives the parent context together with child context 1, the same child
        /// context that InjectionB uses.
        /// </summary>
        public CommandDualInjectViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel, bool allowPreWash) : base(context, context.ChildContext(1))
        {
            // Factory of the parent context, used only for the shared settings, while each
            // injection uses the factory of its own child context.
            CommandLevelFactory factory = context.ViewModelFactory;

            // Index 0 selects child context 0 and the index-keyed parameter ids, and gives the
            // predip label "Predip for A".
            InjectionA = new DualInjectionViewModel(0, context.ChildContext(0), commandCommentViewModel);
            // Index 1 selects child context 1 and gives the predip label "Predip for B".
            InjectionB = new DualInjectionViewModel(1, context.ChildContext(1), commandCommentViewModel);

            //Kinetics 
            (IsDissociationTimeVariable, DissociationTime) = factory.CreateIsVariableAndInteger(ParameterIds.IsDissociationTimeVariable, ParameterIds.DissociationTime, "s");
            (IsFlowRateVariable, FlowRate) = factory.CreateIsVariableAndInteger(ParameterIds.IsFlowRateVariable, ParameterIds.FlowRate, "µl/min");

            // Flow path and custom variables are taken from the parent context, not from either
            // child.
            FlowPath = context.FlowPathCommandViewModel;
            Comment = commandCommentViewModel;

            CustomVariables = context.CustomVariables;

            //Optional settings
            if (allowPreWash)
            {
                // Created only inside this branch, so the view model exists only when pre-wash is
                // allowed.
                PreWash = factory.CreateBoolean(ParameterIds.PreWash, "Pre-wash");
                PreWash.Tooltip = "Pre-washes fluidic system between aspiration of solutions A and B, to minimize risk for carry-over.";
                // Inside this branch the flag is always true, so a created PreWash is always
                // shown.
                PreWash.IsVisible = allowPreWash;
            }
        }
    }

    /// <summary>
    /// The dual injection view model
    /// </summary>
    public sealed class DualInjectionViewModel
    {
        /// <summary>
        /// Gets if <see cref="Solution"/> is a variable.
        /// </summary>
        public BooleanParameterViewModel IsSolutionVariable { get; }

        public SolutionAndControlViewModel Solution { get; }

        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }

        public BooleanParameterViewModel IsConcentrationVariable { get; }
        public NumberWithUnitViewModel Concentration { get; }

        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        public NumberWithUnitViewModel MolecularWeight { get; }

        public BooleanParameterViewModel Predip { get; }

        /// <summary>
        /// injectionIndex picks which numbered parameter ids this injection reads; the constructor
        /// uses the values 0 and 1.
        /// </summary>
        public DualInjectionViewModel(int injectionIndex, CommandFormContext context, ICommandCommentViewModel commandCommentViewModel)
        {
            // Factory of the child context passed in, so the numbered ids resolve within that
            // child.
            var factory = context.ViewModelFactory;

            // Each injection's solution flag and selector use ids derived from the index, keeping
            // the two solutions apart.
            IsSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsSolutionVariableNumber(injectionIndex), PositionRowType.Injection);
            Solution = factory.CreateSolutionWithControlSelection(ParameterIds.SolutionNumber(injectionIndex));
            factory.LinkIsVariable(IsSolutionVariable, Solution);

            (IsContactTimeVariable, ContactTime) = factory.CreateIsVariableAndInteger(ParameterIds.IsContactTimeVariableNumber(injectionIndex), ParameterIds.ContactTimeNumber(injectionIndex), "s");

            IsConcentrationVariable = factory.CreateBoolean(ParameterIds.IsConcentrationVariableNumber(injectionIndex));
            // The concentration id comes from ConcentrationLetter, while the other per-injection
            // ids here come from the Number variants.
            Concentration = factory.CreateConcentration(ParameterIds.ConcentrationLetter(injectionIndex));
            factory.LinkIsVariable(IsConcentrationVariable, Concentration);

            (IsMolecularWeightVariable, MolecularWeight) = factory.CreateIsVariableAndDouble(ParameterIds.IsMolecularWeightNumber(injectionIndex), ParameterIds.MolecularWeightNumber(injectionIndex),
                "Da");

            // The position id is the same for both injections, but each is created on its own
            // child context. The label adds the index to 'A' (65), giving "Predip for A" for 0 and
            // "Predip for B" for 1.
            Predip = factory.CreatePredip(ParameterIds.UsePredipPosition, PositionGroupType.GeneralPredip, $"Predip for {(char)((char)65 + injectionIndex)}");
        }
    }

}
