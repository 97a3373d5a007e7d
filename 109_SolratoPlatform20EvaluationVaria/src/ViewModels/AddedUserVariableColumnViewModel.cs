/*
 * Column for a variable the user added to one inject: for each row it creates a user-defined
 * variable, has the model build a variable model for it, and returns an editable cell bound to
 * that model. The column's minor heading becomes the variable name, and the numeric flag selects
 * both the variable type and the kind of cell.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class AddedUserVariableColumnViewModel : VariableTableColumnViewModel
	{
		private readonly VariablesModel _model;

		public override InjectionTypeAndIndexAndSubIndexModel TypeAndIndexAndSubIndex { get; }
		public override bool? Numeric { get; }
		public override bool IsUserAddedColumn
		{
			get { return true; }
		}

		internal AddedUserVariableColumnViewModel(
			string major,
			string minor,
			InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex,
			VariablesModel model,
			bool numeric
			)
			: base(major, minor)
		{
			this.TypeAndIndexAndSubIndex = typeAndIndexAndSubIndex;
			this.SubInjectIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
			_model = model;
			this.Numeric = numeric;
		}

		/// <summary>
		/// A cell is backed by a variable only when the row exists and FindInject locates the
		/// inject for this column's type, index and sub-index; otherwise an empty cell is returned.
		/// </summary>
		protected override IVariableEditorCellViewModel CreateViewModel(VariableEditorRowViewModel curve)
		{
			if (curve == null)
				return new EmptyCellViewModel();

			var inject = FindInject(curve, TypeAndIndexAndSubIndex);

			if (inject == null)
				return new EmptyCellViewModel();

			string name = MinorHeadingText;

			// Numeric is always set from a bool in the constructor, so true yields Float and false
			// yields String.
			var userDefinedVariable = UserDefinedVariable.CreateAddedUserDefinedVariable(
				name,
				Numeric.HasValue && Numeric.Value
					? UserDefinedVariableType.Float
					: UserDefinedVariableType.String);

			var variableModel = _model.AddedUserDefinedVariableModel(curve.Model, inject, this.SubInjectIndex, userDefinedVariable);

			AddVariableModel(variableModel);

			// The cast relies on the model reporting IsNumeric only when it is a
			// NumericVariableModel.
			if (variableModel.IsNumeric)
				return new NumericEditableVariableTableCellViewModel((NumericVariableModel)variableModel, true);

			return new EditableVariableTableCellViewModel(variableModel);
		}
	}
}
