/*
 * Builds the grouped columns of a variable editor table from the injection models found on its
 * rows. CreateGroups seeds a "Common" group with run, cycle, channel, step purpose and step name
 * columns. It then walks every injection model in type-and-index order, derives a group name for
 * each, and appends that injection's columns to the named group. Each column kind is added only
 * when VariableEditHelper lists the injection type for it and no column with the same group and
 * column name is already there. Some columns edit variables held in the shared VariablesModel;
 * others compute a display string per row through a lambda that looks up the matching injection on
 * that row. AddUserDefinedVariable later adds a column to a group made earlier, so it must derive
 * the same group name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	/// <summary>
	/// Holds no per-call state apart from the three shared curve-data columns, so one instance can
	/// build groups repeatedly.
	/// </summary>
	internal class ColumnGroupFactory
	{
		/// <summary>
		/// Run, cycle and channel columns are created once per factory, so every CreateGroups call
		/// puts these same instances into its Common group.
		/// </summary>
		public readonly VariableTableColumnViewModel RunColumn =
			new CurveDataColumnViewModel( ColumnNameProvider.ColumnName( CommonColumnType.Run), c => c.Model.RunNumber, true);
		public readonly VariableTableColumnViewModel CycleColumn =
			new CurveDataColumnViewModel(ColumnNameProvider.ColumnName( CommonColumnType.Cycle), c => c.Model.CycleNumber, true);
		public readonly VariableTableColumnViewModel ChannelColumn =
			new CurveDataColumnViewModel( ColumnNameProvider.ColumnName( CommonColumnType.Channel), c => c.Model.FlowChannel, true);

		private readonly VariablesModel _model;
		private readonly IControlTypeChangeCallback _controlChangedCallback;

		public ColumnGroupFactory(VariablesModel model, IControlTypeChangeCallback controlChangedCallback)
		{
			_model = model;
			_controlChangedCallback = controlChangedCallback;
		}

		public List<ColumnGroup> CreateGroups( IList<VariableEditorRowViewModel> rows)
		{
			// Groups are keyed by name, so several injections that map to the same name append to
			// one shared group.
			var groups = new Dictionary<string, ColumnGroup>
			{
				{ "Common",
					new ColumnGroup( "Common", CreateGeneralInformationColumns() ) }
			};
			// Materialised once because the list is scanned twice: to build the
			// multiple-injections map and to drive the loop below.
			var allInjectionModels = AllInjectionModels(rows).ToList();
			// Maps each injection type to whether any of its injections has Index above 0, which
			// decides whether group names get a number.
			var hasMultipleInjectionsOfCurrentTypeForInjectionType = CreateHasMultipleInjectionsOfCurrentTypeMap(allInjectionModels);

			foreach (var injectionModel in allInjectionModels.OrderByInjectionTypeAndIndex())
			{
				var injectionTypeAndIndex = injectionModel.InjectionTypeAndIndexModel;
				// The lookup cannot miss, because the map was built from the same list the loop
				// walks.
				var hasMultipleInjectionsOfCurrentType = hasMultipleInjectionsOfCurrentTypeForInjectionType[ injectionTypeAndIndex.InjectionType ];

				// For example, a type with injections at Index 0 and 1 yields groups "<display
				// name> 1" and "<display name> 2"; with only Index 0 the group is just the display
				// name.
				var groupName = CommandName( injectionTypeAndIndex, hasMultipleInjectionsOfCurrentType );
				ObservableCollection<VariableTableColumnViewModel> columns = FindOrCreateGroup( groups, groupName).Items;
				// This match key pairs the injection's type and index with a common sub-injection
				// index; mix, dissociation time, flow rate, dilution and user-defined columns use
				// it, while solution, concentration, contact time and molecular weight columns
				// loop over each sub-injection instead.
				var injectDataIndex = VariableEditHelper.CommonDataSubInjectionIndex(injectionTypeAndIndex);
				var typeAndIndexAndSubIndex = InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(injectionTypeAndIndex, injectDataIndex);
				// Each helper appends to the end of the group, so the order of these calls fixes
				// the column order within the group.
				AddSolutionColumns(columns, groupName, injectionModel);
				AddMixColumnsIfNewAndUsed(columns, groupName, typeAndIndexAndSubIndex);
				AddConcentrationColumns(columns, groupName, injectionModel);
				AddContactTimeColumns(columns, groupName, injectionModel);
				DissociationTimeColumnIfNew( columns, groupName, ColumnNameProvider.ColumnName( InjectionColumnType.DissociationTime, typeAndIndexAndSubIndex ), typeAndIndexAndSubIndex );
				FlowRateColumnIfNew( columns, groupName, ColumnNameProvider.ColumnName(InjectionColumnType.FlowRate, typeAndIndexAndSubIndex ), typeAndIndexAndSubIndex );
				AddMolecularWeightColumns(columns, groupName, injectionModel);
				AddDilutionColumnIfNew( columns, groupName, ColumnNameProvider.ColumnName(InjectionColumnType.Dilution, typeAndIndexAndSubIndex ), typeAndIndexAndSubIndex );
				AddUserDefinedVariableColumns(columns, groupName, injectionModel, typeAndIndexAndSubIndex);
			}

			// Injection groups whose type supports none of the column kinds stay empty and are
			// dropped here; Common always holds its five columns.
			return groups.Values.Where(g => g.Items.Any()).ToList();
		}

		private static Dictionary<InjectionDataModelType, bool> CreateHasMultipleInjectionsOfCurrentTypeMap(
			List<IInjectionModel> allInjectionModels)
		{
			// Example: injections of one type at Index 0 and 2 map that type to true; a type seen
			// only at Index 0 maps to false.
			return allInjectionModels.GroupBy(im => im.InjectionType).ToDictionary(g => g.Key,
				g => g.Any(im => im.InjectionTypeAndIndexModel.Index > 0));
		}

		public VariableTableColumnViewModel AddUserDefinedVariable(List<ColumnGroup> groups,
			ObservableCollection<VariableEditorRowViewModel> rows, string variablename, InjectionTypeAndIndexModel injectionTypeAndIndex, bool numeric)
		{
			// Rescans all rows to find the group name, so the name matches what CreateGroups
			// produced for the same rows.
			var commandName = CommandName(injectionTypeAndIndex, rows);
			var injectDataIndex = VariableEditHelper.CommonDataSubInjectionIndex(injectionTypeAndIndex);
			var typeAndIndexAndSubIndex = InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(injectionTypeAndIndex, injectDataIndex);

			var column = new AddedUserVariableColumnViewModel(commandName, variablename, typeAndIndexAndSubIndex, _model, numeric);

			// Single throws if no group has this name, so the group must already exist from an
			// earlier CreateGroups call with matching rows.
			groups.Single(g => g.Name.Equals(commandName)).AddColumn(column);

			return column;
		}

		public static string CommandName(InjectionTypeAndIndexModel injectionTypeAndIndex, IList<VariableEditorRowViewModel> rows)
		{
			var injectionType = injectionTypeAndIndex.InjectionType;
			var hasMultipleInjectionsOfCurrentType = AllInjectionModels(rows)
				.Any(im => im.InjectionType == injectionType && im.InjectionTypeAndIndexModel.Index > 0);

			return CommandName(injectionTypeAndIndex, hasMultipleInjectionsOfCurrentType);
		}

		private static string CommandName(InjectionTypeAndIndexModel injectionTypeAndIndex, bool hasMultipleInjectionsOfCurrentType)
		{
			var injectionType = injectionTypeAndIndex.InjectionType;

			// Index is zero-based, so display numbering starts at 1 and is formatted with the
			// current culture.
			return !hasMultipleInjectionsOfCurrentType ? injectionType.ToDisplayName()
				: injectionType.ToDisplayName() + " " + (injectionTypeAndIndex.Index + 1).ToString(CultureInfo.CurrentCulture);
		}

		private static IEnumerable<IInjectionModel> AllInjectionModels(IEnumerable<VariableEditorRowViewModel> rows)
		{
			return rows.SelectMany(c => c.InjectionModels);
		}

		/// <summary>
		/// Returns the existing group for the name or registers a new empty one, so later
		/// injections with the same name reuse it.
		/// </summary>
		private static ColumnGroup FindOrCreateGroup(Dictionary<string, ColumnGroup> groups, string commandName)
		{
			ColumnGroup result;
			if (groups.TryGetValue(commandName, out result))
				return result;

			var ret = new ColumnGroup(commandName);
			groups[commandName] = ret;
			return ret;
		}

		/// <summary>
		/// An iterator, so StepPurpose and StepName columns are new instances on each enumeration
		/// while the run, cycle and channel fields are shared.
		/// </summary>
		private IEnumerable<VariableTableColumnViewModel> CreateGeneralInformationColumns()
		{
			yield return RunColumn;
			yield return CycleColumn;
			yield return ChannelColumn;
			yield return new StepPurposeColumnViewModel(_model.StepsEditModel, _model.GxPFeature);
			yield return new StepNameColumnViewModel(_model.StepsEditModel, _model.GxPFeature);
		}

		private void AddSolutionColumns(ObservableCollection<VariableTableColumnViewModel> columns,
			string commandName, IInjectionModel inject)
		{
			foreach (var typeAndIndexAndSubIndex in inject.InjectionTypeAndIndexAndSubIndexModels)
			{
				var minor = ColumnNameProvider.ColumnName(InjectionColumnType.Solution, typeAndIndexAndSubIndex);
				AddSolutionColumnIfNew(columns, commandName, minor, typeAndIndexAndSubIndex);
			}
		}

		/// <summary>
		/// Skips injection types without a variable solution and names already present; injections
		/// with a control get a column that also edits the control type and reports changes to the
		/// callback.
		/// </summary>
		private void AddSolutionColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableSolution.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			if (!IsColumnNew(columns, major, minor)) return;

			if (VariableEditHelper.IsInjectWithControl(typeAndIndexAndSubIndex))
				columns.Add(new SolutionWithControlColumnViewModel(major, minor, typeAndIndexAndSubIndex,
					_model.SolutionVariableModel, _model.ControlTypeModel, _controlChangedCallback));
			else
				columns.Add(new InjectVariableColumnViewModel(major, minor, typeAndIndexAndSubIndex,
					_model.SolutionVariableModel));
		}


		private void AddMixColumnsIfNewAndUsed(ObservableCollection<VariableTableColumnViewModel> columns,
			string commandName, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			// Mix solution and mix fraction columns are added only for injection types listed as
			// mixing; both use the common match key, so one pair per group.
			if (!VariableEditHelper.InjectsWithMixing.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			AddInjectVariableColumnIfNew(columns, commandName, ColumnNameProvider.ColumnName(InjectionColumnType.MixSolution, typeAndIndexAndSubIndex), typeAndIndexAndSubIndex,
				_model.MixSolutionVariableModel);

			AddCurveDataColumnIfNew(columns, commandName, ColumnNameProvider.ColumnName(InjectionColumnType.MixFraction, typeAndIndexAndSubIndex), c => InjectMixFraction(c, typeAndIndexAndSubIndex));
		}

		private void AddConcentrationColumns(ICollection<VariableTableColumnViewModel> columns,
			string commandName, IInjectionModel inject)
		{
			var injectionTypeAndIndex = inject.InjectionTypeAndIndexModel;
			var isAbaInject = VariableEditHelper.IsAbaInject(injectionTypeAndIndex);

			// Sometimes there are multiple injections of a same type in one cycle, with different concentrations. This loop solves this problem
			foreach (var typeAndIndexAndSubIndex in inject.InjectionTypeAndIndexAndSubIndexModels)
			{
				var subIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
				// For ABA injections only sub-injection 1 gets a concentration column; every other
				// sub-index is skipped.
				if (isAbaInject && subIndex != 1) continue;
				var minor = ColumnNameProvider.ColumnName( InjectionColumnType.Concentration, typeAndIndexAndSubIndex );
				AddConcentrationColumnIfNew(columns, commandName, minor, typeAndIndexAndSubIndex);
			}
		}

		private void AddConcentrationColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			// Filters on injection type after the caller's ABA filter, so a concentration column
			// needs both to pass.
			if (!VariableEditHelper.InjectsWithVariableConcentration.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			AddInjectVariableColumnIfNew(columns, major, minor, typeAndIndexAndSubIndex, _model.ConcentrationVariableModel);
		}

		private void AddMolecularWeightColumns(ObservableCollection<VariableTableColumnViewModel> columns,
			string commandName, IInjectionModel inject)
		{
			var injectionTypeAndIndex = inject.InjectionTypeAndIndexModel;
			var isAbaInject = VariableEditHelper.IsAbaInject(injectionTypeAndIndex);

			// Sometimes there are multiple injections of a same type in one cycle, with different concentrations. This loop solves this problem
			foreach (var typeAndIndexAndSubIndex in inject.InjectionTypeAndIndexAndSubIndexModels)
			{
				var subIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
				// Same ABA rule as for concentration: only sub-injection 1 gets a molecular weight
				// column.
				if (isAbaInject && subIndex != 1) continue;
				var minor = ColumnNameProvider.ColumnName( InjectionColumnType.MolecularWeight, typeAndIndexAndSubIndex );
				AddMolecularWeightColumnIfNew(columns, commandName, minor, typeAndIndexAndSubIndex);
			}
		}

		private void AddMolecularWeightColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableMolecularWeight.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			AddInjectVariableColumnIfNew(columns, major, minor, typeAndIndexAndSubIndex, _model.MolecularWeightVariableModel);
		}

		private void AddDilutionColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableDilution.Contains( typeAndIndexAndSubIndex.InjectionType )) return;

			AddInjectVariableColumnIfNew(columns, major, minor, typeAndIndexAndSubIndex, _model.DilutionVariableModel );
		}

		private static void AddContactTimeColumns(ObservableCollection<VariableTableColumnViewModel> columns, string commandName, IInjectionModel inject)
		{
			var typeAndIndexAndSubIndexModels = inject.InjectionTypeAndIndexAndSubIndexModels;
			foreach (var typeAndIndexAndSubIndex in typeAndIndexAndSubIndexModels)
			{
				var minor = ColumnNameProvider.ColumnName( InjectionColumnType.ContactTime, typeAndIndexAndSubIndex );
				AddContactTimeColumnIfNew(columns, commandName, minor, typeAndIndexAndSubIndex);
			}
		}

		/// <summary>
		/// Unlike concentration, contact time has no ABA filter, so ABA sub-injection 0 gets its
		/// own column, filled from the pre-analyte contact time.
		/// </summary>
		private static void AddContactTimeColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableContactTime.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			AddCurveDataColumnIfNew(columns, major, minor, c => InjectContactTime(c, typeAndIndexAndSubIndex));
		}


		// Based on AddContactTimeColumnIfNew
		private static void DissociationTimeColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableDissociationTime.Contains(typeAndIndexAndSubIndex.InjectionType)) return;

			AddCurveDataColumnIfNew(columns, major, minor, c => InjectDissociationTime(c, typeAndIndexAndSubIndex));
		}


		private static void FlowRateColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			if (!VariableEditHelper.InjectsWithVariableFlowRate.Contains(typeAndIndexAndSubIndex.InjectionType)) return;
			AddCurveDataColumnIfNew(columns, major, minor, c => InjectFlowRate(c, typeAndIndexAndSubIndex));
		}

		/// <summary>
		/// The supplied extractor selects which model variable the column reads and edits; the
		/// duplicate check keeps one column per group and column name.
		/// </summary>
		private static void AddInjectVariableColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex, System.Func<EditCurvesModel, IInjectionModel, int, VariableModel> dataExtractor)
		{
			if (IsColumnNew(columns, major, minor))
				columns.Add(new InjectVariableColumnViewModel(major, minor, typeAndIndexAndSubIndex, dataExtractor));
		}

		/// <summary>
		/// Curve-data columns hold no model reference; the lambda turns each row into its display
		/// string and these columns are marked numeric.
		/// </summary>
		private static void AddCurveDataColumnIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor, System.Func<VariableEditorRowViewModel, string> dataExtractor)
		{
			if (IsColumnNew(columns, major, minor))
				columns.Add(new CurveDataColumnViewModel(major, minor, dataExtractor, numeric: true));
		}

		private void AddUserDefinedVariableColumns(ICollection<VariableTableColumnViewModel> columns,
			string commandName, IInjectionModel inject, InjectionTypeAndIndexAndSubIndexModel injectTypeAndIndex)
		{
			// User-defined columns are named by each variable's Key, so the same key on several
			// injections in one group yields a single column.
			if (!VariableEditHelper.InjectsWithUserDefinedVariables.Contains(injectTypeAndIndex.InjectionType))
				return;

			foreach(var udVariable in inject.UserDefinedVariables)
			{
				AddUserDefinedIfNew(columns, commandName, udVariable.Key, injectTypeAndIndex, udVariable.IsAddedUserDefinedVariable, udVariable.IsNumericalValue);
			}
		}

		private void AddUserDefinedIfNew(ICollection<VariableTableColumnViewModel> columns, string major, string minor,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex, bool isAddedUserDefinedVariable, bool numeric)
		{
			if (IsColumnNew(columns, major, minor))
				columns.Add(new UserVariableColumnViewModel(major, minor, typeAndIndexAndSubIndex, _model, isAddedUserDefinedVariable, numeric));
		}

		private static bool IsColumnNew(IEnumerable<VariableTableColumnViewModel> columns, string major, string minor)
		{
			// Matching is on the group and column name pair, so equal column names in different
			// groups are both kept.
			return !columns.Any(c => c.IsColumnNamed(major, minor));
		}

		private static string InjectContactTime(VariableEditorRowViewModel curve,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			// FindInject matches only on type and index, ignoring the sub-index, and a row without
			// that injection shows an empty cell.
			var injectModel = FindInject(curve, typeAndIndexAndSubIndex);
			if (injectModel == null) return "";
			// ABA sub-injection 0 shows the pre-analyte contact time; this cast expects every
			// model at an ABA type-and-index to implement IInjectionModelAba.
			if (VariableEditHelper.IsAbaInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel) && typeAndIndexAndSubIndex.SubInjectionIndex == 0)
				return ((IInjectionModelAba)injectModel).AbaPreAnalyteContactTime.ToString();
			// Cases are tried in order, so a model implementing both the ABA and common interfaces
			// uses the ABA branch; dual models pick the contact time of the named sub-injection.
			switch (injectModel)
			{
				case IInjectionModelAba aba:
					return aba.ContactTime.ToString();
				case IInjectionModelCommon common:
					return common.ContactTime.ToString();
				case IInjectionModelDual dual:
					return dual.SubInjectionData(VariableEditHelper.ToNamedSubInjection(typeAndIndexAndSubIndex.SubInjectionIndex)).ContactTime.ToString();
				default:
					// Any other model type throws from inside the column's extractor when that
					// cell is evaluated.
					throw new System.InvalidOperationException("Injection model type not supported.");
			}
		}


		private static string InjectDissociationTime(VariableEditorRowViewModel curve,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			var injectModel = FindInject(curve, typeAndIndexAndSubIndex);
			return injectModel != null ? injectModel.DissociationTime.ToString() : "";
		}

		private static string InjectMixFraction(VariableEditorRowViewModel curve,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			var injectModel = FindInject(curve, typeAndIndexAndSubIndex);
			// MixFraction may be null; either a missing injection or a null fraction gives an
			// empty cell.
			return injectModel?.MixFraction?.ToString(CultureInfo.CurrentCulture) ?? "";
		}

		private static string InjectFlowRate(VariableEditorRowViewModel curve,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			var injectModel = FindInject(curve, typeAndIndexAndSubIndex);
			return injectModel != null ? injectModel.FlowRate.ToString() : "";
		}

		private static IInjectionModel FindInject(VariableEditorRowViewModel curve, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
		{
			// Returns null when the row has no injection with this type and index; if several
			// match, the first one wins.
			return curve.InjectionModels.FirstOrDefault(i => i.InjectionTypeAndIndexModel.Equals(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel));
		}
	}
}
