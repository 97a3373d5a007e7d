using System.Windows;

namespace Solrato.Platform20.Common.ActionHistory
{
	/// <summary>
	/// Interaction logic for FakeAppForResharperResources.xaml
	/// </summary>
	public partial class FakeAppForResharperResources : Application
	{
		/// <summary>
		/// Empty constructor; the class only supplies an Application so XAML resources can be
		/// resolved at design time.
		/// </summary>
		public FakeAppForResharperResources()
		{
		}
	}
}
