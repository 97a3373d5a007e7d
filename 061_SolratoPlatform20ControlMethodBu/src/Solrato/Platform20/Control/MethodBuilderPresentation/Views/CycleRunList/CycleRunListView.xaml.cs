namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.CycleRunList
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for CycleRunListView.xaml
	/// </summary>
	public partial class CycleRunListView : UserControl
	{
		/// <summary>
		/// Loads the cycle run list layout defined in the XAML.
		/// </summary>
		public CycleRunListView()
		{
			InitializeComponent();
		}
	}
}
