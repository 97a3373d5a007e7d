namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for ShowPrerunErrorDialog.xaml
	/// </summary>
	public partial class ShowPrerunErrorDialog : UserControl
	{
		/// <summary>
		/// Loads the dialog layout defined in the XAML.
		/// </summary>
		public ShowPrerunErrorDialog()
		{
			InitializeComponent();
		}
	}
}
