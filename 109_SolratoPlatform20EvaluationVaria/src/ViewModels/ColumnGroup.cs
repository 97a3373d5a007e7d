/*
 * Holds a named, ordered set of table columns in an observable collection, so bound views see
 * columns as they are added or removed; IColumnSource consumers get this same collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class ColumnGroup 
		: PropertyChangedNotifier
		, IColumnSource
	{
		public ObservableCollection<VariableTableColumnViewModel> Items { get; }

		public string Name { get; }

		public ColumnGroup(
			string name)
			: this(name, new List<VariableTableColumnViewModel>())
		{
		}

		public ColumnGroup(
			string name,
			IEnumerable<VariableTableColumnViewModel> columns)
		{
			this.Name = name;
			// The given columns are copied into a new collection, so later changes to Items don't
			// alter the caller's sequence.
			this.Items = new ObservableCollection<VariableTableColumnViewModel>(columns);
		}

		public void AddColumn(AddedUserVariableColumnViewModel column)
		{
			this.Items.Add(column);
		}

		/// <summary>
		/// Any column can be removed, though only user-added ones can be added; a column not in the
		/// group leaves Items unchanged.
		/// </summary>
		public void RemoveColumn(VariableTableColumnViewModel column)
		{
			this.Items.Remove(column);
		}

		IEnumerable<VariableTableColumnViewModel> IColumnSource.Columns
		{
			get { return this.Items; }
		}
	}
}
