namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
	/// <summary>
	/// Enum of the column Types
	/// </summary>
	public enum ColumnType
	{
		/// <summary>
		///     The string column type as used for textual items
		/// </summary>
		StringType,

		/// <summary>
		///     The numeric column type as used for numeric items
		/// </summary>
		NumericType,

		/// <summary>
		///     The RowNumber column type
		/// </summary>
		RowNumberType
	}
}
