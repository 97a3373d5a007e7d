using System.Windows;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
	/// <summary>
	/// Interaction logic for HotelEditorView.xaml
	/// </summary>
	public partial class HotelEditorView
	{
		/// <summary>
		/// Constructor of the HotelEditorView.
		/// </summary>
		public HotelEditorView()
		{
			// Loads the XAML markup; nothing works in the view before this runs.
			InitializeComponent();
		}
	}
}
