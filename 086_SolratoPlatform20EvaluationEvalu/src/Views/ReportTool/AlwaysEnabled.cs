/*
 * Hosts content whose IsEnabled ignores disabled ancestors.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Views.ReportTool
{
	using System.Windows;
	using System.Windows.Controls;

	public class AlwaysEnabled : ContentControl
	{
		static AlwaysEnabled()
		{
			// The identity coerce callback replaces the base coercion that ties IsEnabled to the
			// parent.
			IsEnabledProperty.OverrideMetadata(typeof(AlwaysEnabled),
			                                   new UIPropertyMetadata(true, (_, __) => { }, (_, x) => x));
		}
	}
}
