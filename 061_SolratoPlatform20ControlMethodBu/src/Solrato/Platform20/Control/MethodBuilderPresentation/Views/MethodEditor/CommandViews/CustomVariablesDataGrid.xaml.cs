/*
 * Code-behind for the data grid; its constructor only loads the markup through
 * InitializeComponent.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.MethodEditor.CommandViews
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for CustomVariablesDataGrid.xaml
	/// </summary>
	public partial class CustomVariablesDataGrid : UserControl
	{
		public CustomVariablesDataGrid()
		{
			InitializeComponent();
		}
	}
}
