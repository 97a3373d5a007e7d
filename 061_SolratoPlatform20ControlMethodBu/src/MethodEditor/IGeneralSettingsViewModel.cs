/*
 * Declares a notice that the data collection rate changed, plus openers for the two editors.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public interface IGeneralSettingsViewModel
	{
		void DataCollectionRateChanged();

		void OpenEditFlowCellUsage();

		void OpenEditConcentrationUnits();
	}
}
