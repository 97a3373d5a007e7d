namespace Solrato.Platform20.Control.MethodBuilderPresentation.Views.EnterVariablesTable
{
	using System.Windows.Controls;
	/// <summary>
	/// Interaction logic for AssayStepView.xaml
	/// </summary>
	public partial class AssayStepView : UserControl
	{
		/// <summary>
		/// Loads the assay step layout defined in the XAML.
		/// </summary>
		public AssayStepView()
		{
			InitializeComponent();
		}
	}
}
