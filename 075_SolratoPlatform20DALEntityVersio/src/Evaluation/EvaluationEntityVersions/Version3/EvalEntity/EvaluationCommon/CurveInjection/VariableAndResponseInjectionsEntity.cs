/*
 * Pairs the injection used as the variable with the injection used as the response; both start
 * null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection
{
#pragma warning disable 618, CS1591
	public class VariableAndResponseInjectionsEntity
	{
		public InjectionTypeAndIndexEntity VariableInjection { get; set; }
		public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
	}
#pragma warning restore 618, CS1591
}
