namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
	/// <summary>
	/// Defines the Callback interface for the class SetupViewModel.
	/// </summary>
	public interface ICallbackEpitopeBinningSetupViewModel
	{
		/// <summary>
		/// Called when the setting value changed
		/// </summary>
		void UpdatedSettingValue();

		/// <summary>
		/// Passes the antibody row whose solution value changed along with the new text.
		/// </summary>
		void SolutionValueUpdated(AntibodyRow antibodyRow, string solutionValue);
	}
}
