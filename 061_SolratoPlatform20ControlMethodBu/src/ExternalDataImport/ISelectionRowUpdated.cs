namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
	/// <summary>
	/// Implementers keep included rows contiguous from the top.
	/// </summary>
	public interface ISelectionRowUpdated
	{
		/// <summary>
		/// Described the behaviour if the include setting was updated on a row.
		/// If a rows includeSetting is off, then all setting after it will be set off.
		/// If a row includeSetting is on, then all setting before it will be turned on.
		/// </summary>
		/// <param name="newIncludeSetting">
		/// Contains the new includeSetting, so this setting is the one, that should be used for the update.
		/// </param>
		void RowIsIncludedUpdated(bool newIncludeSetting);
	}
}
