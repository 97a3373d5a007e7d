using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable
{
	/// <summary>
	/// Import entry points for the variables table; each returns the result of its import.
	/// </summary>
	public interface IDataImport
	{
		/// <summary>
		/// The clipboard and the file paths both take the assay step to be filled and report how
		/// the import went.
		/// </summary>
		ImportActionResult ImportDataFromClipboard(IImportAssayStep importAssayStep);

		ImportActionResult ImportDataFromFile(IImportAssayStep importAssayStep);
		
		/// <summary>
		/// The method binning single setup command starts a specific epitope binning setup when the user clicks on the epitope binning setup button.
		/// </summary>
		/// <param name="method">An epitope binning specific method which shall be setup.</param>
		/// <param name="assayStep">The assay instance for which the setup shall be started.</param>
		void EpitopeBinningSetup(Method method, AssayStep assayStep);
	}
}
