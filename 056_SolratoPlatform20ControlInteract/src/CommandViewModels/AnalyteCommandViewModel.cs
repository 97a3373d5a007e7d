/*
 * Presents one analyte or general injection command of an interactive run for editing. The
 * constructor wraps the command's parameter models in parameter view models. Contact time,
 * dissociation time, flow rate and comment come from the command-level model factory. Solution,
 * concentration, molecular weight and dilution come from the first channel's models, and the same
 * four values appear as rows of a per-channel table. The injection type is kept in a command-level
 * parameter, and choosing a type through SelectedType writes it and then revalidates the editors.
 */
using System.Collections.Generic;
using System.Linq;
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
	internal sealed class AnalyteCommandViewModel : CommandBaseViewModel
	{
		#region Constructors

		/// <summary>
		/// The well color passed to the base depends only on the command type: CommandType.General
		/// gives GeneralWellColor, and any other type gives AnalyteWellColor. The base constructor
		/// runs first, so its abort subscription and toggle reset happen before any editor here is
		/// built.
		/// </summary>
		public AnalyteCommandViewModel
			(InteractiveRunCommandModel interactiveRunCommandModel,
			InteractiveRunModel interactiveRunModel,
			IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
			IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
			FlowPathProvider flowPathProvider,
			IReadOnlyCollection<InjectionTypeViewModel> injectionTypes,
            ICommandCommentViewModel commandCommentViewModel,
            bool isReadOnly)
			: base(interactiveRunCommandModel.CommandType == CommandType.General
                    ? WellColor.GeneralWellColor
                    : WellColor.AnalyteWellColor,
				  LockState.UnlockedUnlockable,
				  flowPathProvider,
				  interactiveRunCommandModel.FlowPathModel,
				  interactiveRunCommandModel,
				  flowPathCommandViewModelCallback,
				  interactiveRunCommandCallback,
                  commandCommentViewModel,
                  isReadOnly)
		{
			// One factory creates every editor and table cell of this command, so all of them
			// report to the command's ValidationRouter and start UnlockedUnlockable.
			ParameterViewModelsFactory parameterViewModelsFactory =
				new ParameterViewModelsFactory
					(interactiveRunCommandModel.ValidationRouter,
					LockState.UnlockedUnlockable,
					new NullControlsHandler(false));

			ParameterCellFactory parameterCellFactory =
				new ParameterCellFactory
						(interactiveRunCommandModel.TableParameterModels,
						parameterViewModelsFactory);

			// Created once and used both by the concentration editor and by the concentration row
			// header below.
			ConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider =
				new ConcentrationUnitDisplayNameProvider(interactiveRunCommandModel.ConcentrationUnitProvider);

			ParameterModelsFactory parameterModelsFactory =
				interactiveRunCommandModel.CommandParameterModels;

			// These values are read from CommandParameterModels, not from the per-channel factory
			// used for the injection values further down.
			ContactTimeViewModel =
				parameterViewModelsFactory.CreateIntegerParameter
					(parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));

			DissociationTimeViewModel =
				parameterViewModelsFactory.CreateIntegerParameter
					(parameterModelsFactory.CreateIntegerParameter(ParameterIds.DissociationTime));

			FlowRateViewModel =
				parameterViewModelsFactory.CreateIntegerParameter
					(parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));

			CommentViewModel =
				parameterViewModelsFactory.CreateStringParameter
					(parameterModelsFactory.CreateStringParameter(ParameterIds.Comment));

			// These editors bind to the first channel's models. The solution uses the variant
			// created by CreateSolutionAndControlParameterAllowingEmpty.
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

			DilutionViewModel =
				parameterViewModelsFactory.CreateDoubleParameter
					(interactiveRunCommandModel.InjectFirstChannelModels.CreateDoubleParameter(ParameterIds.Dilution));

			IParameterContext repository = interactiveRunCommandModel.CommandParameters;

			// Each row pairs a header, the parameter id it edits per channel, and a command-level
			// boolean keyed by an IsXVariable id. The concentration header is concatenated once
			// here, so a unit name of nM gives Concentration (nM) for this view model's lifetime.
			// Only that row allows scientific notation.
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
							interactiveRunCommandModel.InjectRow),

						new TableRowDescriptor<DoubleParameterModel>
							("Dilution",
							ParameterIds.Dilution,
							repository.GetParameter<bool>(ParameterIds.IsDilutionFactorVariable),
							interactiveRunCommandModel.InjectRow),
					},
					interactiveRunCommandModel.Channels,
					parameterCellFactory,
					interactiveRunCommandModel.CommandUniqueId);

			InjectionTypes = injectionTypes;
			// SelectedType reads and writes the type through this handle and keeps no copy of it.
			_injectionTypeParameter = repository.GetParameter<InjectionType>(ParameterIds.InjectionType);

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

		public IntegerParameterViewModel DissociationTimeViewModel { get; }

		public StringParameterViewModel CommentViewModel { get; }

		public SolutionAndControlParameterViewModel SolutionViewModel { get; }

		public NumberWithUnitViewModel ConcentrationViewModel { get; }

		public DoubleParameterViewModel MolecularWeightViewModel { get; }

		public DoubleParameterViewModel DilutionViewModel { get; }

		public IReadOnlyCollection<InjectionTypeViewModel> InjectionTypes { get; }

		/// <summary>
		/// The getter maps the stored InjectionType to the matching entry of InjectionTypes and
		/// returns null when none matches.
		/// </summary>
		public InjectionTypeViewModel SelectedType
		{
			get
			{
				return
					InjectionTypes
						.FirstOrDefault(t => (t.InjectionType == _injectionTypeParameter.Get()));
			}
			// value must not be null, because its InjectionType is read at once. The model holds
			// the new type before any editor is revalidated.
			set
			{
				_injectionTypeParameter.Set(value.InjectionType);

				// The null-conditional calls skip any editor that is null. For concentration, only
				// its inner Value view model is revalidated.
				ContactTimeViewModel?.Revalidate();
				DissociationTimeViewModel?.Revalidate();
				FlowRateViewModel?.Revalidate();
				ConcentrationViewModel?.Value?.Revalidate();
				MolecularWeightViewModel?.Revalidate();
				DilutionViewModel?.Revalidate();

				RaisePropertyChanged(nameof(SelectedType));
			}
		}

		public InteractiveRunTableViewModel TableViewModel { get; }
		#endregion

		#region Fields

		/// <summary>
		/// Handle to the command-level InjectionType parameter, the only state that SelectedType
		/// depends on.
		/// </summary>
		private readonly IParameter<InjectionType> _injectionTypeParameter;
		#endregion
	}
}
