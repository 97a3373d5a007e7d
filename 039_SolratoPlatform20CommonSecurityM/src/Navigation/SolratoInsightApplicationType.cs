/*
 * Lists the two application kinds used for navigation: Control and Evaluation.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Navigation
{
	public enum SolratoInsightApplicationType
	{
		Control,
		Evaluation
	}
}
