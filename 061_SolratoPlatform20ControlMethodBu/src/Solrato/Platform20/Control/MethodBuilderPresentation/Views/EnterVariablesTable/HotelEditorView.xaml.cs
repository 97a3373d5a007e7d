namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.EnterVariablesTable
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for HotelEditorView.xaml
	/// </summary>
	public partial class HotelEditorView : UserControl
	{
		/// <summary>
		/// Loads the hotel editor layout defined in the XAML.
		/// </summary>
		public HotelEditorView()
		{
			InitializeComponent();
		}
	}
}
