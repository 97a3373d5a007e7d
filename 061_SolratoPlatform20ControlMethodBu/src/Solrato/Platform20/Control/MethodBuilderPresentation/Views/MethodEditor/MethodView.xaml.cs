/*
 * Code-behind for the method view; its constructor only loads the markup through
 * InitializeComponent.
 */
using Solrato.Platform20.Common.Resources.Components;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.MethodEditor
{
	/// <summary>
	/// Interaction logic for MethodView.xaml
	/// </summary>
	public partial class MethodView : UserControl
	{
		public MethodView()
		{
			InitializeComponent();
		}
	}
}
