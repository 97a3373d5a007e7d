/*
 * Gathers the editable parameters of one command form: a flanking solution, contact times before
 * and after the analyte, a predip choice, an analyte solution with control selection,
 * concentration, molecular weight, flow rate and an optional pre-wash. Every parameter view model
 * comes from the context's view model factory, keyed by a ParameterIds entry. Most values are
 * paired with a boolean that marks them as variable. These pairs are joined either by
 * LinkIsVariable or by being created together as a tuple. Flow path, custom variables and the
 * comment are passed in rather than created here.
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
    public class CommandAbaViewModel : CommandContextViewModel
    {
        /// <summary>
        /// Marks the flanking solution as variable; it is built against the FlankingInjection
        /// position row and linked to FlankingSolution in the constructor.
        /// </summary>
        public BooleanParameterViewModel IsFlankingSolutionVariable { get; }

        public SolutionParameterViewModel FlankingSolution { get; }

        public BooleanParameterViewModel IsPreAnalyteContactTimeVariable { get; }

        /// <summary>
        /// Whole-number time in seconds, created together with IsPreAnalyteContactTimeVariable; the
        /// post-analyte time is built the same way.
        /// </summary>
        public NumberWithUnitViewModel PreAnalyteContactTime { get; }

        public BooleanParameterViewModel IsPostAnalyteContactTimeVariable { get; }

        public NumberWithUnitViewModel PostAnalyteContactTime { get; }

        public BooleanParameterViewModel UsePredip { get; }

        public BooleanParameterViewModel IsSolutionVariable { get; }
        /// <summary>
        /// Analyte solution stored under the AnalyteSolutionB id, with a control type selection;
        /// its variable flag uses the Injection position row instead of the flanking one.
        /// </summary>
        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }

        public BooleanParameterViewModel IsConcentrationVariable { get; }
        /// <summary>
        /// Built separately from its flag and joined afterwards by LinkIsVariable, unlike the
        /// tuple-created values.
        /// </summary>
        public NumberWithUnitViewModel Concentration { get; }

        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        /// <summary>
        /// The only value here created as a double (in Da); the other numbers are integers.
        /// </summary>
        public NumberWithUnitViewModel MolecularWeight { get; }

        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }

        public FlowPathCommandViewModel FlowPath { get; }

        public ICommandCommentViewModel Comment { get; }

        /// <summary>
        /// Stays null when the constructor gets allowPreWash false, so anything reading it must
        /// cope with a missing pre-wash option.
        /// </summary>
        public BooleanParameterViewModel PreWash { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        public CommandAbaViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel, bool allowPreWash) : base(context)
        {
            FlowPath = context.FlowPathCommandViewModel;
            Comment = commandCommentViewModel;
            CustomVariables = context.CustomVariables;

            var factory = context.ViewModelFactory;
            IsFlankingSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsFlankingSolutionVariable, PositionRowType.FlankingInjection);
            FlankingSolution = factory.CreateSolution(ParameterIds.FlankingSolution);
            // Joins the flag to the solution selector as one variable pair; the analyte solution
            // and concentration are joined the same way.
            factory.LinkIsVariable(IsFlankingSolutionVariable, FlankingSolution);

            (IsPreAnalyteContactTimeVariable, PreAnalyteContactTime) =
                factory.CreateIsVariableAndInteger(ParameterIds.IsPreAnalyteContactTimeVariable,
                ParameterIds.PreAnalyteContactTime, "s");

            (IsPostAnalyteContactTimeVariable, PostAnalyteContactTime) =
                factory.CreateIsVariableAndInteger(ParameterIds.IsPostAnalyteContactTimeVariable,
                    ParameterIds.PostAnalyteContactTime, "s");

            // Predip choice for the general predip position group, shown with the label Predip.
            UsePredip = factory.CreatePredip(ParameterIds.UsePredipPosition, PositionGroupType.GeneralPredip, "Predip");

            // Analyte command
            IsSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Injection);
            Solution = factory.CreateSolutionWithControlSelection(ParameterIds.AnalyteSolutionB);
            factory.LinkIsVariable(IsSolutionVariable, Solution);

            (IsContactTimeVariable, ContactTime) = factory.CreateIsVariableAndInteger(ParameterIds.IsContactTimeVariable,
                ParameterIds.ContactTime, "s");

            IsConcentrationVariable = factory.CreateBoolean(ParameterIds.IsConcentrationVariable);
            Concentration = factory.CreateConcentration(ParameterIds.Concentration);
            factory.LinkIsVariable(IsConcentrationVariable, Concentration);

            (IsMolecularWeightVariable, MolecularWeight) = factory.CreateIsVariableAndDouble(ParameterIds.IsMolecularWeightVariable,
                ParameterIds.MolecularWeight, "Da");

            (IsFlowRateVariable, FlowRate) = factory.CreateIsVariableAndInteger(ParameterIds.IsFlowRateVariable,
                ParameterIds.FlowRate, "µl/min");

            // The pre-wash parameter, its tooltip and its visibility are set only in this branch;
            // without it the property is never assigned.
            if (allowPreWash)
            {
                PreWash = factory.CreateBoolean(ParameterIds.PreWash, "Pre-wash");
                PreWash.Tooltip = "Pre-washes fluidic system between aspiration of solutions A and B, to minimize risk for carry-over.";
                PreWash.IsVisible = allowPreWash;
            }
        }
    }
}
