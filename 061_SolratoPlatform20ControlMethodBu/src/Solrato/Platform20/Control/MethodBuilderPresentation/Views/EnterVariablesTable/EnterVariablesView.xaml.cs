/*
 * Code-behind whose constructor only loads the view's markup through InitializeComponent.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.EnterVariablesTable
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for EnterVariablesView.xaml
	/// </summary>
	public partial class EnterVariablesView : UserControl
    {
		public EnterVariablesView()
		{
			InitializeComponent();
		}
	}
}
