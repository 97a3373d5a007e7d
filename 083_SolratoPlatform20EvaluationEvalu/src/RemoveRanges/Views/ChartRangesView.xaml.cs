/*
 * Code-behind that only loads the components defined in the view's XAML.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Views
{
	public partial class ChartRangesView
	{
		public ChartRangesView()
		{
			InitializeComponent();
		}
	}
}
