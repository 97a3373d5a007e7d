/*
 * Presents one capture or enhancement command of an interactive run for editing, built the same
 * way as the analyte view model. Contact time, flow rate and comment come from the command-level
 * model factory. Solution, concentration and molecular weight come from the first channel's
 * models, and a three-row per-channel table repeats those injection values. There is no
 * dissociation time, dilution or injection type here, so no code in this class revalidates editors
 * after construction.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels
{
	internal sealed class CaptureCommandViewModel : CommandBaseViewModel
	{
		#region Constructors
		/// <summary>
		/// Enhancement commands get EnhancementWellColor, and every other command type, such as a
		/// capture command, gets CaptureWellColor.
		/// </summary>
		public CaptureCommandViewModel
			(InteractiveRunCommandModel interactiveRunCommandModel,
			InteractiveRunModel interactiveRunModel,
			IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
			IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
			FlowPathProvider flowPathProvider,
			ICommandCommentViewModel commandCommentViewModel,
			bool isReadOnly)
			: base(interactiveRunCommandModel.CommandType == CommandType.Enhancement ? WellColor.EnhancementWellColor : WellColor.CaptureWellColor,
				LockState.UnlockedUnlockable,
				flowPathProvider,
				interactiveRunCommandModel.FlowPathModel,
				interactiveRunCommandModel,
				flowPathCommandViewModelCallback,
				interactiveRunCommandCallback,
                commandCommentViewModel,
                isReadOnly)
		{

			// Editors and table cells share this factory, and with it the command's
			// ValidationRouter and the UnlockedUnlockable lock state.
			ParameterViewModelsFactory parameterViewModelsFactory =
				new ParameterViewModelsFactory
					(interactiveRunCommandModel.ValidationRouter,
						LockState.UnlockedUnlockable,
						new NullControlsHandler(false));
			ParameterCellFactory parameterCellFactory =
				new ParameterCellFactory(interactiveRunCommandModel.TableParameterModels, parameterViewModelsFactory);
			// Shared by the concentration editor and the concentration row header, so both take
			// their unit from the same provider.
			ConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider =
				new ConcentrationUnitDisplayNameProvider(interactiveRunCommandModel.ConcentrationUnitProvider);

			ParameterModelsFactory parameterModelsFactory = interactiveRunCommandModel.CommandParameterModels;

			ContactTimeViewModel =
				parameterViewModelsFactory.CreateIntegerParameter
					(parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));

			FlowRateViewModel =
				parameterViewModelsFactory.CreateIntegerParameter
					(parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));

			CommentViewModel =
				parameterViewModelsFactory.CreateStringParameter
					(parameterModelsFactory.CreateStringParameter(ParameterIds.Comment));

			// These three editors bind to the first channel's models, while the table below edits
			// the same ids for every channel.
			SolutionViewModel =
				parameterViewModelsFactory.CreateSolutionAndControlParameter
					(interactiveRunCommandModel.InjectFirstChannelModels.CreateSolutionAndControlParameterAllowingEmpty(ParameterIds.Solution));

			ConcentrationViewModel =
				parameterViewModelsFactory.CreateConcentrationParameter
					(interactiveRunCommandModel.InjectFirstChannelModels.CreateDoubleParameter(ParameterIds.Concentration),
					concentrationUnitDisplayNameProvider);

			MolecularWeightViewModel =
				parameterViewModelsFactory.CreateDoubleParameter
					(interactiveRunCommandModel.InjectFirstChannelModels.CreateDoubleParameter(ParameterIds.MolecularWeight));

			IParameterContext repository = interactiveRunCommandModel.CommandParameters;

			// The rows are solution, concentration with scientific notation allowed, and molecular
			// weight in daltons. Each row's variable flag comes from the command-level parameter
			// context. The concentration header text is fixed once it is built here.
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

						new TableRowDescriptor<DoubleParameterModel>
							("Concentration (" + concentrationUnitDisplayNameProvider.UnitDisplayName + ")",
							ParameterIds.Concentration,
							repository.GetParameter<bool>(ParameterIds.IsConcentrationVariable),
							interactiveRunCommandModel.InjectRow,
							NumberRowHint.AllowScientific),

						new TableRowDescriptor<DoubleParameterModel>
							("MW (Da)",
							ParameterIds.MolecularWeight,
							repository.GetParameter<bool>(ParameterIds.IsMolecularWeightVariable),
							interactiveRunCommandModel.InjectRow)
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
		}
		#endregion

		#region Properties

		public IntegerParameterViewModel ContactTimeViewModel { get; }

		public IntegerParameterViewModel FlowRateViewModel { get; }

		public StringParameterViewModel CommentViewModel { get; }

		public InteractiveRunTableViewModel TableViewModel { get; }

		public SolutionAndControlParameterViewModel SolutionViewModel { get; }

		public NumberWithUnitViewModel ConcentrationViewModel { get; }

		public DoubleParameterViewModel MolecularWeightViewModel { get; }

		#endregion
	}
}
