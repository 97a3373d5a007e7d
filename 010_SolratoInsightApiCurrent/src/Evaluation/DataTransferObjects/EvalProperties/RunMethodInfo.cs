/*
 * Names a run method and carries its summary as a RunMethodSummary.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.MethodSummary;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
	public class RunMethodInfo
	{
		public string Name { get; set; }
		public RunMethodSummary Summary { get; set; }
	}
}
