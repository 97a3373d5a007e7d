namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
	/// <summary>
	/// Keeps each source column mapped to at most one selection column.
	/// </summary>
	public interface ISelectionColumnViewModelUpdated
	{
		/// <summary>
		/// Sets the column mapping for the selection column sets so that all selection columns, beside the one to be updated can be set to None if the given column numbe was set.
		/// </summary>
		/// <param name="newMapping">New selection which should be set</param>
		/// <param name="oldMapping">Old selection which should be updated</param>
		void ColumnMappingChanged(ColumnMappingViewModel newMapping, ColumnMappingViewModel oldMapping);
	}
}
