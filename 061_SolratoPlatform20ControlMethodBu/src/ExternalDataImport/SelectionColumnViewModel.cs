namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using Solrato.Platform20.Common.MethodBuilderModel.Models;
	using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
	using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
	using Solrato.Platform20.Common.Positioning;
	using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
	using Solrato.Platform20.Common.Services;
	using Solrato.Platform20.Common.Validation;
	using Solrato.Platform20.Control.Common.Formatters;
	using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
	using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

	#endregion

	/// <summary>
	/// A view model that represents a single column in the table displaying the external data.
	/// </summary>
	public sealed class SelectionColumnViewModel : ValidationBase,
												   ISelectionColumnUpdater,
												   IImportDataGridCellViewModelColumnCallback
	{
		private delegate bool TableCellValidator(TableDataCell data);

		private readonly SelectionColumn _column;
		private ColumnMappingViewModel _selectedColumnMapping;
		private bool _columnMappingIsEnabled;
		private ExternalDataImportModel _dataImportModel;
		private ISelectionColumnViewModelUpdated _updateCallback;

		private readonly bool _isIncludedColumn;
		private readonly bool _isWithinStep;

		private readonly IList<ConcentrationUnitSetting> _concentrationUnitSettings;
		private bool _newVariableNameHasErrors;

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		/// <value>The name of the column.</value>
		public string Name
		{
			get
			{
				if (IsIncludeColumn)
				{
					return "Included";
				}

				return _column.Name;
			}
		}

		/// <summary>
		/// Gets the column mapping id.
		/// </summary>
		/// <value>The column mapping id.</value>
		public string MappingId
		{
			get
			{
				if (IsIncludeColumn)
				{
					return "Included";
				}

				return _column.MappingDisplayName;
			}
		}

		/// <summary>
		/// Gets the column mappings.
		/// </summary>
		/// <value>The column mappings.</value>
		public ObservableCollection<ColumnMappingViewModel> ColumnMappings
		{
			get; private set;
		}

		/// <summary>
		/// Gets the commands.
		/// </summary>
		/// <value>The commands.</value>
		public ObservableCollection<BaseCommand> AvailableCommands
        { 
			get; private set;
        }

		/// <summary>
		/// Gets or sets the selected command.
		/// </summary>
		/// <value>The selected command.</value>
		public BaseCommand SelectedCommand
		{
			get
			{
				return IsIncludeColumn ? null : _column.Command;
			}

			set
			{
				if (IsIncludeColumn)
				{
					return;
				}

				_column.Command = value;
				ColumnMappingIsEnabled = CommandHasBeenSelected();
				var mappings = CreateColumnMappings(_column.Command).ToList();
				ColumnMappings = new ObservableCollection<ColumnMappingViewModel>(mappings);

				// The name must be read before ColumnMappings is rebuilt and the old selection is
				// replaced, since it is what links the old choice to the new list.
				var selectedColumnMappingName = SelectedColumnMapping?.DisplayName;
				RaisePropertyChanged(() => ColumnMappings);
				
				var preSelectedColumnMapping = mappings.FirstOrDefault(x => (x.DisplayName == selectedColumnMappingName) && (x.Disabled == false));
				// Reselect the mapping with the same display name when it is still offered and
				// enabled, so changing the command keeps the user's choice; otherwise fall back to
				// the first entry, which is always the Ignored mapping yielded first by
				// CreateColumnMappings.
				SelectedColumnMapping = preSelectedColumnMapping ?? mappings.First();

				// Resetting the new variable name to the column name happens after the mapping is
				// selected, because the setter writes into SelectedColumnMapping and does nothing
				// while that is null.
				NewVariableName = _column.Name;

				RaisePropertyChanged(() => SelectedCommand);
			}
		}

		public void UpdateColumnMappings()
		{
			if (IsIncludeColumn)
			{
				return;
			}

			var selectedBefore = SelectedColumnMapping;

			var mappings = CreateColumnMappings(_column.Command).ToList();
			ColumnMappings = new ObservableCollection<ColumnMappingViewModel>(mappings);
			RaisePropertyChanged(() => ColumnMappings);

			// selectedBefore is dereferenced here before its null check below, so this method
			// expects a mapping to be selected already, as the constructor makes sure for
			// non-Included columns.
			var newSelectedToMatchPreviousOne = ColumnMappings.FirstOrDefault(c => (c.DisplayName == selectedBefore.DisplayName) && (c.Disabled == false));
			if (newSelectedToMatchPreviousOne != null)
			{
				if (selectedBefore != null)
				{
					// Copies the typed variable name onto the rebuilt mapping so a name the user
					// entered survives the list refresh.
					newSelectedToMatchPreviousOne.NewVariableName = selectedBefore.NewVariableName;
				}

				SelectedColumnMapping = newSelectedToMatchPreviousOne;
			}
			else
			{
				// Ignored is always the first mapping, so First never throws here.
				SelectedColumnMapping = mappings.First();
			}

			RaisePropertyChanged(() => SelectedCommand);
			RaisePropertyChanged(() => this.CanBeNumeric);
		}

		/// <summary>
		/// Gets a value indicating whether the column mapping is enabled. 
		/// </summary>
		/// <value><c>true</c> if it is enabled; otherwise, <c>false</c>.</value>
		public bool ColumnMappingIsEnabled
		{
			get
			{
				return _columnMappingIsEnabled;
			}

			private set
			{
				if (value == _columnMappingIsEnabled)
				{
					return;
				}

				_columnMappingIsEnabled = value;
				RaisePropertyChanged(() => ColumnMappingIsEnabled);
			}
		}

		/// <summary>
		/// Tests whether a command has been selected for the column.
		/// </summary>
		/// <returns><c>true</c> if selected; otherwise, <c>false</c>.</returns>
		public bool CommandHasBeenSelected()
		{
			return SelectedCommand != null;
		}

		/// <summary>
		/// Gets the max allowed text field length used to restrict user input.
		/// </summary>
		/// <value>The max length.</value>
		public static int MaxTextFieldLength
		{
			get { return 50; }
		}

		/// <summary>
		/// this is the "Included" Coulmn
		/// </summary>
		public bool IsIncludeColumn
		{
			get
			{
				return _isIncludedColumn;
			}
		}

		/// <summary>
		/// the combobox should be disabled when there is only one command in the list ( example AbaCommand )
		/// </summary>
		public bool CanSelectCommand
		{
			get
			{
				return !IsIncludeColumn && !HasOnlyOneCommand;
			}
		}

		/// <summary>
		/// the combobox should be disabled and must not set a selectionchangedevent
		/// </summary>
		public bool IsIncludeColumnWithMultipleCommands
		{
			get
			{
				return IsIncludeColumn && !HasOnlyOneCommand;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the data import commands list has only one element.
		/// True for AbaCommand only
		/// </summary>
		/// <value><c>true</c> if it has only one command; otherwise, <c>false</c>.</value>
		public bool HasOnlyOneCommand { get; private set; }

		/// <summary>
		/// Gets or sets the selected column mapping.
		/// </summary>
		/// <value>The selected column mapping.</value>
		public ColumnMappingViewModel SelectedColumnMapping
		{
			get
			{
				return IsIncludeColumn ? null : _selectedColumnMapping;
			}

			set
			{
				if (IsIncludeColumn)
				{
					return;
				}

				if (_selectedColumnMapping == value)
				{
					return;
				}

				// The busy cursor is shown because SetMapping and the update callback can be slow
				// for large tables.
				BusyMouseCursor.Show();
				// Captured before the field changes so the ColumnIsEnabledChanged event fires only
				// on a real switch between ignored and mapped.
				var previousColumnIsEnabled = ColumnIsEnabled;

				var before = _selectedColumnMapping;

				// A null value raises the notifications below but never clears the current
				// mapping, and the callback is then skipped.
				if (value != null)
				{
					_selectedColumnMapping = value;
					_column.SetMapping(_selectedColumnMapping.Mapping);
				}

				RaisePropertyChanged(() => SelectedColumnMapping);
				RaisePropertyChanged(() => IsNewVariable);

				if (previousColumnIsEnabled != ColumnIsEnabled)
				{
					OnColumnIsEnabledChanged();
				}

				if (IsNewVariable)
				{
					RaisePropertyChanged(() => NewVariableName);
				}

				// Validation runs on every mapping change because the same name can be valid for
				// one mapping and ignored for another; it clears the errors when the mapping is
				// not a new variable.
				ValidateNewVariableName();

				// Notify callback of eventual change.
				if (_updateCallback != null && value != null)
				{
					_updateCallback.ColumnMappingChanged(value, before);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is new variable.
		/// </summary>
		/// <value><c>true</c> if this instance is new variable; otherwise, <c>false</c>.</value>
		public bool IsNewVariable
		{
			get
			{
				if (IsIncludeColumn)
				{
					return false;
				}

				return SelectedColumnMapping != null && SelectedColumnMapping.IsNewVariable;
			}
		}

		/// <summary>
		/// Gets or sets the new variable name.
		/// </summary>
		/// <value>The new name of the variable.</value>
		public string NewVariableName
		{
			get
			{
				if (IsIncludeColumn)
				{
					return string.Empty;
				}

				if (SelectedColumnMapping != null)
				{
					return SelectedColumnMapping.NewVariableName;
				}

				return null;
			}

			set
			{
				if (IsIncludeColumn)
				{
					return;
				}

				// SelectedColumnMapping is null only before the first mapping is chosen; the name
				// is then dropped.
				if (SelectedColumnMapping == null || SelectedColumnMapping.NewVariableName == value)
				{
					return;
				}

				SelectedColumnMapping.NewVariableName = value;
				ValidateNewVariableName();
				RaisePropertyChanged(() => NewVariableName);
			}
		}

		private void ValidateNewVariableName()
		{
			if (IsIncludeColumn || SelectedColumnMapping == null)
			{
				return;
			}

			NewVariableNameHasErrors = !HandleCustomVariableNameValidation(SelectedCommand,
																		   IsNewVariable,
																		   SelectedColumnMapping.NewVariableName,
																		   () => NewVariableName,
																		   false);
		}

		// Use this when the parameter names of the import command can match existing variables
		// In this case one match is ok, but no more.
		private bool HandleCustomVariableNameValidation(BaseCommand command, 
														bool isNewVariable, 
														string newName, 
														System.Linq.Expressions.Expression<Func<string>> propertyExpression,
														bool allowOneMatchingInstance)
		{
			var propertyIsValid = true;

			// Clean all property errors to avoid that it's not twice the same error on the same property.
			CleanPropertyErrors(propertyExpression);

			if (isNewVariable == false)
			{
				return true;
			}

			var validationResult = command.ValidateCustomVariable(newName, allowOneMatchingInstance);

			if (validationResult.NameValidationResult.IsValid == false)
			{
				CreateStringValidationError(propertyExpression, validationResult.NameValidationResult);
				propertyIsValid = false;
			}

			// The uniqueness and predefined-name checks only add errors once the basic name check
			// passes, so one bad name never shows the format error alongside a clash error.
			if ((validationResult.NameValidationResult.IsValid == true) && (validationResult.NameIsNotUnique == true))
			{
				AddValidationError(propertyExpression, string.Format(CultureInfo.CurrentCulture, Resources.CustomVariableNameMatchesExistingName, newName));
				propertyIsValid = false;
			}

			if ((validationResult.NameValidationResult.IsValid == true) && (validationResult.NameMatchesPredefinedNames == true))
			{
				AddValidationError(propertyExpression, string.Format(CultureInfo.CurrentCulture, Resources.CustomVariableNameMatchesPredefinedName, newName));
				propertyIsValid = false;
			}

			OnPropertyErrorsChanged(propertyExpression);
			return propertyIsValid;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the new variable name has errors.
		/// </summary>
		/// <value>
		/// <c>true</c> if the new variable name has errors; otherwise, <c>false</c>.
		/// </value>
		public bool NewVariableNameHasErrors
		{
			get
			{
				// The stored flag can stay true after switching to a non-new-variable mapping;
				// this guard hides it in that case.
				if (!IsNewVariable || SelectedColumnMapping == null)
				{
					return false;
				}

				return _newVariableNameHasErrors;
			}

			private set
			{
				_newVariableNameHasErrors = value;
			}
		}

		/// <summary>
		/// Tests whether the new variable name exceeds the allowed length for custom variable names.
		/// </summary>
		/// <returns><c>true</c> if the name is too long; otherwise, <c>false</c>.</returns>
		public bool NewVariableNameIsTooLong()
		{
			if (IsIncludeColumn || SelectedColumnMapping == null)
			{
                return false;
			}

            // SelectedCommand is not null-checked; with a mapping selected a command is expected
            // to be set.
            var result = this.SelectedCommand.CustomVariableNameValidationLimits().Validate(this.NewVariableName);
			return (result.IsValid == false) && (result.ValidationProblem == StringValidationProblemType.TooLong);
		}


		/// <summary>
		/// Gets a value indicating whether this instance can be numeric.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can be numeric; otherwise, <c>false</c>.
		/// </value>
		public bool CanBeNumeric
		{
			get
			{
				return !IsIncludeColumn && _column.CanBeNumeric;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value><c>true</c> if this instance is numeric; otherwise, <c>false</c>.</value>
		public bool IsNumeric
		{
			get
			{
				if (IsIncludeColumn)
				{
					return false;
				}

				return SelectedColumnMapping != null && SelectedColumnMapping.IsNumeric;
			}

			set
			{
				if (IsIncludeColumn || SelectedColumnMapping == null || SelectedColumnMapping.IsNumeric == value)
				{
					return;
				}

				SelectedColumnMapping.IsNumeric = value;
				RaisePropertyChanged(() => IsNumeric);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionColumnViewModel" /> class.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="dataImportModel">The import model.</param>
		/// <param name="defaultSelectedCommand">The default selected command.</param>
		/// <param name="updateCallback">The callback object called each time the column mapping is changed.</param>
		public SelectionColumnViewModel(SelectionColumn column, ExternalDataImportModel dataImportModel, BaseCommand defaultSelectedCommand, ISelectionColumnViewModelUpdated updateCallback,
										bool isIncludedColumn, bool isWithinStep, IList<ConcentrationUnitSetting> concentrationUnitSettings)
		{
			if (dataImportModel == null)
			{
				throw new ArgumentNullException("dataImportModel");
			}

			_isIncludedColumn = isIncludedColumn;
			_isWithinStep = isWithinStep;
			_concentrationUnitSettings = concentrationUnitSettings;
			_dataImportModel = dataImportModel;
			_column = column;
		    // The Included column may be built without a SelectionColumn; every member that reads
		    // _column checks IsIncludeColumn first.
		    if (_column != null)
		    {
		        _column.SetUpdateCallback(this);                
            }

            AvailableCommands = new ObservableCollection<BaseCommand>(_dataImportModel.Commands);
			HasOnlyOneCommand = _dataImportModel.Commands.Count == 1;
			_updateCallback = updateCallback;
			// Assigning through the property builds the mapping list and selects a mapping, so
			// _updateCallback is set just before it and is notified of that first selection.
			SelectedCommand = defaultSelectedCommand;

			ValidateNewVariableName();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionColumnViewModel" /> class.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="dataImportModel">The import model.</param>
		/// <param name="defaultSelectedCommand">The default selected command.</param>
		/// <param name="updateCallback">The callback object called each time the column mapping is changed.</param>
		public SelectionColumnViewModel(SelectionColumn column, ExternalDataImportModel dataImportModel, BaseCommand defaultSelectedCommand, ISelectionColumnViewModelUpdated updateCallback,
										bool isWithinStep, IList<ConcentrationUnitSetting> concentrationUnitSettings)
			: this(column, dataImportModel, defaultSelectedCommand, updateCallback, false, isWithinStep, concentrationUnitSettings)
		{
		}

		/// <summary>
		/// The list always begins with Ignored, so callers may fall back to First(). Each parameter
		/// is yielded either enabled or as a disabled entry, based on whether every included
		/// non-header cell in this column fits the parameter, so the order and display names stay
		/// the same for any data. Example: a column holding "12", "", "7" passes
		/// PositiveNullableDouble but not PositiveInteger, so concentration is offered and contact
		/// time is shown disabled.
		/// </summary>
		internal IEnumerable<ColumnMappingViewModel> CreateColumnMappings(BaseCommand command)
		{
			var numberOfInjections = 0;
			var numberOfConcentrations = 0;
			var numberOfPredipInjections = 0;

			// Within a step, plate and position mappings are left out, since these commands take
			// only per-step values from the table.
			bool withinStepCommand = _isWithinStep;

			yield return ColumnMappingViewModel.Ignored;

			if (_isWithinStep == false)
			{
				yield return ColumnMappingViewModel.Separator;
			
				if (_dataImportModel.NumberOfUsedChannels == 1)
				{
					if (!(command is DualCommand || command is PolyCommand))
					{
						yield return ColumnMappingViewModel.GetPlateIdMappingViewModel(ParameterIds.PlateRackId.DisplayName, ParameterIds.PlateRackId.Id, ParameterIds.PlateRackId.AlternativeName);
					}
				}
				else
				{
					if (!(command is DualCommand || command is PolyCommand))
					{
						yield return ColumnMappingViewModel.GetPlateIdMappingViewModel(ParameterIds.PlateId.DisplayName, ParameterIds.PlateId.Id, ParameterIds.PlateId.AlternativeName);
					}
				}
			}


			// For a single cycle kinetics command with 3 concentrations per cycle this yields
			// Position 1..3 and Concentration 1..3, and the predip positions below are numbered
			// 1..3 as well.
			InvestigateSingleCycleKineticsCommandSettings(command, ref numberOfInjections, ref numberOfConcentrations, ref numberOfPredipInjections);

			var solventCorrectionClassicCommand = command as SolventCorrectionClassicCommand;
			if (solventCorrectionClassicCommand != null)
			{
				// Solvent correction reuses the numbered position list, one position per solution
				// in a cycle.
				numberOfInjections = solventCorrectionClassicCommand.NumberOfSolutionsPerCycle;
			}
			
			
			if (withinStepCommand == false)
			{
				// Numbered positions take precedence over the per-command position lists below.
				if (numberOfInjections > 0)
				{
					for (var injectNumber = 1; injectNumber <= numberOfInjections; injectNumber++)
					{
						if (!(command is DualCommand || command is PolyCommand))
						{
							yield return PositionMapping(_column, PositionRowType.Sample, _dataImportModel.NumberOfUsedChannels, injectNumber, ParameterIds.Position.DisplayName + " " + injectNumber.ToString(CultureInfo.InvariantCulture), ParameterIds.Position.Id + injectNumber.ToString(CultureInfo.InvariantCulture), 0);
						}
					}
				}
				else if (command?.CommandType == CommandType.Dual)
				{
					yield return PositionMapping(_column, PositionRowType.FlankingInjection, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.FlankingPosition.DisplayName, ParameterIds.FlankingPosition.Id, 0);
					yield return PositionMapping(_column, PositionRowType.Sample, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.AnalytePositionB.DisplayName, ParameterIds.AnalytePositionB.Id, 0);
				}
				else if (command is InjectAndEluteCommand)
				{
					yield return PositionMapping(_column, PositionRowType.Sample, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.Position.DisplayName, ParameterIds.Position.Id, 0);
					yield return PositionMapping(_column, PositionRowType.Wash, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.WashPositionIae.DisplayName, ParameterIds.WashPositionIae.Id, 1);
					yield return PositionMapping(_column, PositionRowType.Elution, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.ElutionPosition.DisplayName, ParameterIds.ElutionPosition.Id, 2);
					yield return PositionMapping(_column, PositionRowType.Deposition, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.DepositionPosition.DisplayName, ParameterIds.DepositionPosition.Id, 3);
					yield return PositionMapping(_column, PositionRowType.ReturnPosition, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.RecoveryPosition.DisplayName, ParameterIds.RecoveryPosition.Id, 0);
				}
				else
				{
					if (!(command is DualCommand || command is PolyCommand))
					{
						yield return PositionMapping(_column, PositionRowType.Sample, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.Position.Id, ParameterIds.Position.Id, 0);
					}
				}
			}


			// Everything above this point works with a null command as long as it takes none of
			// the command-dependent branches; this block needs one.
			if (command != null)
			{
				if (command.IsSolutionVariable || command.IsContactTimeVariable || command.IsDissociationTimeVariable ||
					command.IsConcentrationVariable || command.IsMolecularWeightVariable || command.IsFlowRateVariable)
				{
					yield return ColumnMappingViewModel.Separator;
				}

				if (command.IsSolutionFlankingVariable)
				{
					yield return SolutionMapping(_column, PositionRowType.FlankingInjection, ParameterIds.FlankingSolution.DisplayName, ParameterIds.FlankingSolution.Id, ParameterIds.FlankingSolution.AlternativeName, 0);
				}

				if (command.IsFlankingContactTimeVariable)
				{
					yield return ContactTimeMapping(_column, PositionRowType.FlankingInjection, ParameterIds.PreAnalyteContactTime.DisplayNameWithOutUnit, ParameterIds.PreAnalyteContactTime.Id);
				}

				if (command.IsSolutionVariable)
				{
					if (command is InjectAndEluteCommand)
					{
						yield return SolutionMapping(_column, PositionRowType.Sample, "Analyte solution", "Analyte solution", "Analyte solution", 0);
					} 
					else if (command is AbaCommand)
					{
                        yield return SolutionMapping(_column, PositionRowType.Sample, ParameterIds.AnalyteSolutionB.DisplayName, ParameterIds.AnalyteSolutionB.Id, ParameterIds.AnalyteSolutionB.AlternativeName, 0);
					} 
					else
					{
						yield return SolutionMapping(_column, PositionRowType.Sample, ParameterIds.Solution.DisplayName, ParameterIds.Solution.Id, ParameterIds.Solution.AlternativeName, 0);
                    }
				}

				var injectAndEluteCommand = command as InjectAndEluteCommand;

				if (injectAndEluteCommand != null)
				{
					if (injectAndEluteCommand.IsWashSolutionIaeVariable)
					{
						yield return SolutionMapping(_column, PositionRowType.Wash, "Wash solution", "Wash solution", "Wash solution", 1);
					}

					if (injectAndEluteCommand.IsElutionSolutionVariable)
					{
						yield return SolutionMapping(_column, PositionRowType.Elution, "Eluent solution", "Eluent solution", "Eluent solution", 2);
					}

					if (injectAndEluteCommand.IsDepositionSolutionVariable)
					{
						yield return SolutionMapping(_column, PositionRowType.Deposition, "Deposition solution", "Deposition solution", "Deposition solution", 3);
					}

					if (injectAndEluteCommand.IsIncubationTimeVariable)
					{
						yield return IncubationTimeMapping(_column, PositionRowType.Elution, "Incubation time", "Incubation time");
					}

					if (injectAndEluteCommand.IsDepositionVolumeVariable)
					{
						yield return DepositionVolumeMapping(_column, PositionRowType.Deposition, "Deposition volume", "Deposition volume");
					}
				}

				if (command.IsContactTimeVariable)
				{
					yield return ContactTimeMapping(_column, PositionRowType.Sample, ParameterIds.ContactTime.DisplayNameWithOutUnit, ParameterIds.ContactTime.Id);
				}

				if (command.IsDissociationTimeVariable && !((command is DualPartCommand) || (command is PolyPartCommand)))
				{
					var dissociationTimeVariableName = command is AbaCommand ? ParameterIds.PostAnalyteContactTime.DisplayNameWithOutUnit : "Dissociation time"; 
					yield return DissociationMapping(_column, dissociationTimeVariableName, dissociationTimeVariableName);
				}

				if (command.IsMolecularWeightVariable)
				{
					yield return MolecularWeightMapping(_column, ParameterIds.MolecularWeight.DisplayNameWithOutUnit, ParameterIds.MolecularWeight.Id, ParameterIds.MolecularWeight.AlternativeName);
				}

				if (command.IsDilutionVariable)
				{
					yield return DilutionMapping(_column, ParameterIds.Dilution.DisplayName, ParameterIds.Dilution.Id);
				}

				if (command.IsFlowRateVariable && !((command is DualPartCommand) || (command is PolyPartCommand)))
				{
					yield return FlowRateMapping(_column, ParameterIds.FlowRate.DisplayNameWithOutUnit, ParameterIds.FlowRate.Id);
				}

				if (command.UsePredipPosition && withinStepCommand == false)
				{
					if (numberOfPredipInjections > 0)
					{
						// The loop bound is numberOfConcentrations, not numberOfPredipInjections;
						// both come from the same ConcentrationsPerCycle value.
						for (var injectNumber = 1; injectNumber <= numberOfConcentrations; injectNumber++)
						{
							yield return PositionMapping(_column, PositionRowType.Predip, _dataImportModel.NumberOfUsedChannels, injectNumber, ParameterIds.PositionPredip.DisplayName + " " + injectNumber.ToString(CultureInfo.InvariantCulture), ParameterIds.PositionPredip.Id + injectNumber.ToString(CultureInfo.InvariantCulture), 0);
						}
					}
					else
					{
						yield return (command.CommandType == CommandType.Dual) ? 
                                        PositionMapping(_column, PositionRowType.Predip, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.PositionPredip.DisplayName + " A", ParameterIds.PositionPredip.Id, 0) :
                                        PositionMapping(_column, PositionRowType.Predip, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.PositionPredip.DisplayName, ParameterIds.PositionPredip.Id, 0);
					}
				}

				if (command.IsMix)
				{
					if (withinStepCommand == false)
					{
						yield return PositionMapping(_column, PositionRowType.MixSolution, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.PositionMixSolution.DisplayName, ParameterIds.PositionMixSolution.Id, 0);
						yield return PositionMapping(_column, PositionRowType.MixPosition, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.PositionMix.DisplayName, ParameterIds.PositionMix.Id, 0);
					}

					if (command.IsMixSolutionVariable)
					{
						yield return MixSolutionMapping(_column, ParameterIds.MixSolution.DisplayName, ParameterIds.MixSolution.Id);
					}

					if (command.IsMixFractionVariable)
					{
						yield return MixFractionMapping(_column, ParameterIds.MixFraction.DisplayNameWithOutUnit, ParameterIds.MixFraction.Id);
					}

					if (command.UsePredipMixSolutionPosition && withinStepCommand == false)
					{
						yield return PositionMapping(_column, PositionRowType.PredipMixSolution, _dataImportModel.NumberOfUsedChannels, 1, ParameterIds.PositionPredipMixSolution.DisplayName, ParameterIds.PositionPredipMixSolution.Id, 0);
					}
				}

				if (numberOfConcentrations > 0)
				{
					for (var injectNumber = 1; injectNumber <= numberOfConcentrations; injectNumber++)
					{
						// The unit is part of the display name and id, so a change of unit setting
						// gives mappings a new name and UpdateColumnMappings cannot match the old
						// selection.
						var concentrationUnit = GetConcentrationUnit(command);

						yield return ConcentrationMapping(_column, injectNumber,
															 ParameterIds.Concentration.DisplayName + " " + injectNumber.ToString(CultureInfo.InvariantCulture) + " (" + concentrationUnit + ")",
															 ParameterIds.Concentration.DisplayName + injectNumber.ToString(CultureInfo.InvariantCulture) + "(" + concentrationUnit + ")",
															 ParameterIds.Concentration.AlternativeName + injectNumber.ToString(CultureInfo.InvariantCulture));
					}
				}
				else if (command.IsConcentrationVariable)
				{
					var concentrationUnit = GetConcentrationUnit(command);

					yield return ConcentrationMapping(_column, 1,
														 ParameterIds.Concentration.DisplayName + " (" + concentrationUnit + ")",
														 ParameterIds.Concentration.Id + " (" + concentrationUnit + ")",
														 ParameterIds.Concentration.AlternativeName);
				}
			}

			// Known custom variables come first, then the entry for creating a new variable named
			// after the column.
			if (_dataImportModel.IsCustomVariablesAllowed(command))
			{
				var userDefined = _dataImportModel.CustomVariables(command).ToList();
				if (userDefined.Any())
				{
					yield return ColumnMappingViewModel.Separator;

					foreach (var customVariableName in userDefined)
					{
						yield return CustomVariableMapping(_column, customVariableName);
					}
				}

				yield return ColumnMappingViewModel.Separator;
				yield return ColumnMappingViewModel.NewVariable(_column.Name);
			}
		}
		
		private string GetConcentrationUnit(BaseCommand command)
		{
			var concentrationUnit = "";
			if (_concentrationUnitSettings != null)
			{
				// Commands without a unit setting get an empty unit, which leaves the name ending
				// in empty brackets.
				var x = _concentrationUnitSettings.FirstOrDefault(x_ => x_.CommandType == command.CommandType);
				ConcentrationUnit? unit;
				if (x != null)
				{
					unit = x.ConcentrationUnitType;
				}
				else
				{
					unit = null;
				}

				if (unit != null)
				{
					concentrationUnit = ConcentrationFormatter.TypeToString(unit.Value);
				}
			}

			return concentrationUnit;
		}

		private static void InvestigateSingleCycleKineticsCommandSettings(BaseCommand command, ref int numberOfInjections, ref int numberOfConcentrations, ref int numberOfPredipInjections)
		{
			var singleCycleKineticsCommand = command as SingleCycleKineticsCommand;
			if (singleCycleKineticsCommand != null)
			{
				numberOfInjections = singleCycleKineticsCommand.ConcentrationsPerCycle;
				numberOfConcentrations = singleCycleKineticsCommand.ConcentrationsPerCycle;
				numberOfPredipInjections = singleCycleKineticsCommand.ConcentrationsPerCycle;
			}
		}

		/// <summary>
		/// Create a new Solution mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="positionRowType"> </param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <param name="alternativeName">The alternative name.</param>
		/// <returns></returns>
		public ColumnMappingViewModel SolutionMapping(SelectionColumn column, PositionRowType positionRowType, string columnName, string columnId, string alternativeName, int poolingGroupIndex)
		{
			if (CheckColumnData(column, AnyString))
			{
				return ColumnMappingViewModel.SolutionVariable(columnName, columnId, alternativeName,
					(d, commandCycleData, channelNumber) =>
					{
						SetSolution(positionRowType, commandCycleData, channelNumber, d.Value);
					},
					(d, commandCycleData, channelNumber) =>
					{
						SetSolution(positionRowType, commandCycleData, channelNumber, "");
					},
					poolingGroupIndex);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		private void SetSolution(Solrato.Platform20.Common.Positioning.PositionRowType positionRowType, CommandCycleData commandCycleData, int channelNumber, string value)
		{
			var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == positionRowType).Channels.First(c => c.ChannelNumber == channelNumber);
			// Unused channels get the running buffer instead of the table value, so unused flow
			// cells always carry a defined solution.
			channelData.SolutionName = channelData.IsChannelUsed ? value : _dataImportModel.RunningBuffer;
		}

		/// <summary>
		/// Create a new Contact time mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="positionRowType"> </param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel ContactTimeMapping(SelectionColumn column, PositionRowType positionRowType, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == positionRowType);
						if (channelData.Channels.First(c => c.ChannelNumber == channelNumber).IsChannelUsed)
						{
							if (!string.IsNullOrEmpty(d.Value))
							{
								// Zero means the value was not set yet; the first used channel
								// fixes the value and any later channel with a different nonzero
								// value rejects the import, because the instrument takes one value
								// for all flow cells.
								if ((channelData.ContactTime != 0) && (channelData.ContactTime != d.IntegerValue))
								{
									throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName.ToLower(CultureInfo.CurrentCulture));
								}
								channelData.ContactTime = d.IntegerValue;
							}
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		/// <summary>
		/// Create a new Incubation time mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="positionRowType"> </param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel IncubationTimeMapping(SelectionColumn column, PositionRowType positionRowType, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == positionRowType);
						if (channelData.Channels.First(c => c.ChannelNumber == channelNumber).IsChannelUsed)
						{
							if (!string.IsNullOrEmpty(d.Value))
							{
								if ((channelData.IncubationTime != 0) && (channelData.IncubationTime != d.IntegerValue))
								{
									throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName.ToLower(CultureInfo.CurrentCulture));
								}
								channelData.IncubationTime = d.IntegerValue;
							}
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}
		
		/// <summary>
		/// Create a new deposition volume mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="positionRowType"> </param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel DepositionVolumeMapping(SelectionColumn column, PositionRowType positionRowType, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == positionRowType);
						if (channelData.Channels.First(c => c.ChannelNumber == channelNumber).IsChannelUsed)
						{
							if (!string.IsNullOrEmpty(d.Value))
							{
								// The comparison uses DoubleValue while IntegerValue is stored;
								// since the column already passed PositiveInteger both hold the
								// same number.
								if ((channelData.DepositionVolume != 0) && (channelData.DepositionVolume != d.DoubleValue))
								{
									throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName.ToLower(CultureInfo.CurrentCulture));
								}
								channelData.DepositionVolume = d.IntegerValue;
							}
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}


		/// <summary>
		/// Create a new Molecular weight mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <param name="alternativeName"> </param>
		/// <returns></returns>
		public ColumnMappingViewModel MolecularWeightMapping(SelectionColumn column, string columnName, string columnId, string alternativeName)
		{
			if (CheckColumnData(column, PositiveNullableDouble))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, alternativeName,
					(d, commandCycleData, channelNumber) => commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Sample).Channels.First(c => c.ChannelNumber == channelNumber).MolecularWeight = d.NullableDoubleValue,
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		/// <summary>
		/// Create a new dilution mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel DilutionMapping(SelectionColumn column, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveNullableDouble))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) => commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Sample).Channels.First(c => c.ChannelNumber == channelNumber).Dilution = d.NullableDoubleValue,
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		public ColumnMappingViewModel FlowRateMapping(SelectionColumn column, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Sample);
						if (channelData.Channels.First(c => c.ChannelNumber == channelNumber).IsChannelUsed)
						{
							if (!string.IsNullOrEmpty(d.Value))
							{
								if ((channelData.FlowRate != 0) && (channelData.FlowRate != d.IntegerValue))
								{
									throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName);
								}
								channelData.FlowRate = d.IntegerValue;
							}
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		/// <summary>
		/// Create a new CustomVariable mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="variableName">The variable name.</param>
		/// <returns></returns>
		private ColumnMappingViewModel CustomVariableMapping(SelectionColumn column, string variableName)
		{
			// Single throws if the command does not hold exactly one custom variable with this
			// name; the names come from the import model for the same command.
			CustomVariable customVariable = SelectedCommand.CustomVariables.Single(c => c.Name == variableName);
			bool isValidData = CheckColumnData(column, NullableNumeric);

			// String variables accept any text, so only numeric variables need the column to hold
			// numbers or blanks.
			if (customVariable.ValueType == VariableValueType.Text || isValidData)
			{
				return ColumnMappingViewModel.CustomVariable(variableName);
			}

			return ColumnMappingViewModel.DisabledMapping(variableName, variableName);
		}

		/// <summary>
		/// Create a new Concentration mapping view model object.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="injectionNumber">The injection number, only used when multiple injections.</param>
		/// <param name="variableName"></param>
		/// <param name="variableId">The variable identity.</param>
		/// <param name="alternativeName"> </param>
		/// <returns></returns>
		public ColumnMappingViewModel ConcentrationMapping(SelectionColumn column, int injectionNumber, string variableName, string variableId, string alternativeName)
		{
			if (CheckColumnData(column, PositiveNullableDouble))
			{
				return ColumnMappingViewModel.ConcentrationVariable(variableName, variableId, alternativeName, injectionNumber);
			}

			return ColumnMappingViewModel.DisabledMapping(variableName, variableId);
		}

		private static ColumnMappingViewModel PositionMapping(SelectionColumn column, PositionRowType positionRowType, int numberOfChannels, int injectionNumber, string displayName, string id, int poolingGroupIndex)
		{
			if (column.CanBePosition)
			{
				return ColumnMappingViewModel.Position(displayName, id, positionRowType, injectionNumber, numberOfChannels, poolingGroupIndex);
			}

			return ColumnMappingViewModel.DisabledMapping(displayName, id);
		}

		private static bool PositiveDouble(TableDataCell data)
		{
			return data.IsNumeric && (data.DoubleValue >= 0);
		}

		private static bool PositiveNullableDouble(TableDataCell data)
		{
			// Blank cells are allowed so rows without a value can leave the parameter unset.
			return string.IsNullOrEmpty(data.Value) || PositiveDouble(data);
		}

		private static bool PositiveInteger(TableDataCell data)
		{
			// Zero is accepted; for contact and dissociation times it then counts as not set in
			// the consistency checks.
			return data.IsInteger && (data.IntegerValue >= 0);
		}

		/// <summary>
		/// Create a new Mix Fraction mapping view model object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="columnName">The column name.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel MixFractionMapping(SelectionColumn column, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						// Mix fraction is applied to every row of the first injection regardless
						// of channel, and a differing nonzero earlier value rejects the import.
						var rows = commandCycleData.GetAllPositionRowsFromInjection(1);
						foreach (var row in rows)
						{
							if ((row.MixFraction != 0) && (row.MixFraction != d.IntegerValue))
							{
								throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName);
							}

							row.MixFraction = d.IntegerValue;
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		/// <summary>
		/// Create a Mix Solution Mapping View Model View object.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel MixSolutionMapping(SelectionColumn column, string columnName, string columnId)
		{
			if (CheckColumnData(column, AnyString))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName, 
					(d, commandCycleData, channelNumber) =>
				{
					var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.MixSolution).Channels.First(ch => ch.ChannelNumber == channelNumber);
					channelData.SolutionName = channelData.IsChannelUsed ? d.Value : _dataImportModel.RunningBuffer;
				}, ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		/// <summary>
		/// Create a new Dissociation mapping view model object.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="columnName"></param>
		/// <param name="columnId">The column identity.</param>
		/// <returns></returns>
		public ColumnMappingViewModel DissociationMapping(SelectionColumn column, string columnName, string columnId)
		{
			if (CheckColumnData(column, PositiveInteger))
			{
				return ColumnMappingViewModel.PredefinedVariable(columnName, columnId, columnName,
					(d, commandCycleData, channelNumber) =>
					{
						var channelData = commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Sample);
						if (channelData.Channels.First(c => c.ChannelNumber == channelNumber).IsChannelUsed)
						{
							if (!string.IsNullOrEmpty(d.Value))
							{
								if ((channelData.DissociationTime != 0) && (channelData.DissociationTime != d.IntegerValue))
								{
									throw new ExternalDataImportValidationException(Resources.SameXMustBeUsedInAllFlowCells, columnName.ToLower(CultureInfo.CurrentCulture));
								}
								channelData.DissociationTime = d.IntegerValue;
							}
						}
					},
					ignoreInPooling: false);
			}

			return ColumnMappingViewModel.DisabledMapping(columnName, columnId);
		}

		private static bool AnyString(TableDataCell data)
		{
			return true;
		}

		private static bool NullableNumeric(TableDataCell data)
		{
			return data.IsNullableNumeric;
		}

		private bool CheckColumnData(SelectionColumn column, TableCellValidator validator)
		{
			// Only included, non-header rows are checked, so excluding a row can enable a mapping;
			// an empty table makes All return true and enables every mapping. The column index is
			// looked up for each row, which is O(rows × columns).
			return (from r in _dataImportModel.DataRows() where r.IsIncluded && r.IsHeaderRow == false select r.Cells[_dataImportModel.Columns().IndexOf(column)]).All(j => validator(j));
		}

		/// <summary>
		/// Name changed.
		/// </summary>
		public void NameChanged()
		{
			RaisePropertyChanged(() => Name);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is enabled. This is true if 
		/// some other command than ignore is set as argument for the column.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool ColumnIsEnabled
		{
			get
			{
				if (SelectedColumnMapping == null || SelectedColumnMapping.IsIgnored)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Event raised when the ColumnIsEnabled property changes.
		/// </summary>
		public event EventHandler ColumnIsEnabledChanged;

		/// <summary>
		/// Calls the ColumnIsEnabledChanged event.
		/// </summary>
		private void OnColumnIsEnabledChanged()
		{
			if (this.ColumnIsEnabledChanged != null)
			{
				this.ColumnIsEnabledChanged(this, new EventArgs());
			}
		}
	}
}
