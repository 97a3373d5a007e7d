using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	/// <summary>
	/// Wraps a data collection rate so it can be shown in a combobox.
	/// </summary>
	public class DataCollectionRateViewModel : PropertyChangedNotifier
	{
		public DataCollectionRateViewModel(int rate)
		{
			Rate = rate;
			// Uses the invariant culture so the displayed number does not depend on the user's
			// locale.
			DisplayName = rate.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets or sets the display name, will be shown in combobox
		/// </summary>
		public string DisplayName { get; private set; }
		public int Rate { get; private set; }
	}
}
