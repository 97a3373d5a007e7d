/*
 * Presents one regeneration command of an interactive run for editing. Contact time, flow rate,
 * comment and the high-viscosity flag come from the command-level model factory, and the solution
 * comes from the first channel's models. A single-row per-channel table repeats the solution.
 * Unlike the analyte and capture view models, it always uses one well color and has no
 * concentration or molecular weight values.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels
{
	internal sealed class RegenerationCommandViewModel : CommandBaseViewModel
	{
        #region Constructors

        /// <summary>
        /// The color is always RegenerationWellColor, whatever the command type.
        /// </summary>
        public RegenerationCommandViewModel
            (InteractiveRunCommandModel interactiveRunCommandModel,
            InteractiveRunModel interactiveRunModel,
            IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            FlowPathProvider flowPathProvider,
            ICommandCommentViewModel commandCommentViewModel,
            bool isReadOnly)
            : base(WellColor.RegenerationWellColor,
                  LockState.UnlockedUnlockable,
                  flowPathProvider,
                  interactiveRunCommandModel.FlowPathModel,
                  interactiveRunCommandModel,
                  flowPathCommandViewModelCallback,
                  interactiveRunCommandCallback,
                  commandCommentViewModel,
                  isReadOnly)
        {
            // The command-level context supplies flags such as IsSolutionVariable, while the model
            // factory creates the single-value parameter models.
            IParameterContext repository = interactiveRunCommandModel.CommandParameters;
            ParameterModelsFactory parameterModelsFactory = interactiveRunCommandModel.CommandParameterModels;

            // All editors, the table cells and the viscosity flag are built by this one factory,
            // so they share the command's ValidationRouter and the UnlockedUnlockable state.
            ParameterViewModelsFactory parameterViewModelsFactory =
                new ParameterViewModelsFactory
                    (interactiveRunCommandModel.ValidationRouter,
                    LockState.UnlockedUnlockable,
                   new NullControlsHandler(false));
            ParameterCellFactory parameterCellFactory =
                new ParameterCellFactory
                    (interactiveRunCommandModel.TableParameterModels,
                    parameterViewModelsFactory);

            ContactTimeViewModel =
                parameterViewModelsFactory.CreateIntegerParameter
                    (parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));


            FlowRateViewModel =
               parameterViewModelsFactory.CreateIntegerParameter
                    (parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));

            CommentViewModel =
               parameterViewModelsFactory.CreateStringParameter
                    (parameterModelsFactory.CreateStringParameter(ParameterIds.Comment));

            SolutionViewModel =
                parameterViewModelsFactory.CreateSolutionAndControlParameter
                    (interactiveRunCommandModel.InjectFirstChannelModels.CreateSolutionAndControlParameterAllowingEmpty(ParameterIds.Solution));

            // The table has only the solution row. Its variable flag comes from the command-level
            // IsSolutionVariable parameter, and the table spans every channel of the command.
            TableViewModel =
                new InteractiveRunTableViewModel
                    (interactiveRunCommandModel.ValidationRouter,
                    new ITableRowDescriptor[]
                    {
                        new TableRowDescriptor<SolutionAndControlParameterModel>
                            ("Solution",
                            ParameterIds.Solution,
                            repository.GetParameter<bool>(ParameterIds.IsSolutionVariable),
                            interactiveRunCommandModel.InjectRow),
                    },
                    interactiveRunCommandModel.Channels,
                    parameterCellFactory,
                    interactiveRunCommandModel.CommandUniqueId);

            // Assigns the inherited hotel position editor to the first channel's Position
            // parameter, passing isReadOnly through.
            HotelPositionViewModel =
                new HotelPositionViewModel
                    (interactiveRunCommandModel,
                    interactiveRunModel,
                    interactiveRunCommandModel.InjectFirstChannelParameters.GetParameter<InjectPosition>(ParameterIds.Position),
                    isReadOnly);

            // The high-viscosity flag is a command-level boolean, edited through the same factory
            // as the other editors.
            IsHighViscosity = parameterViewModelsFactory.CreateBooleanParameter
                (parameterModelsFactory.CreateBooleanParameter(ParameterIds.HighViscousity));
        }
		#endregion

		#region Properties

		/// <summary>
		/// Unlike the other editors, these two have public setters, so code outside the constructor
		/// may replace them.
		/// </summary>
		public IntegerParameterViewModel ContactTimeViewModel { get; set; }

        public IntegerParameterViewModel FlowRateViewModel { get; set; }

        public InteractiveRunTableViewModel TableViewModel { get; }

        public StringParameterViewModel CommentViewModel { get; }

        public SolutionAndControlParameterViewModel SolutionViewModel { get; }
		#endregion
		public BooleanParameterViewModel IsHighViscosity { get; }

	}
}
