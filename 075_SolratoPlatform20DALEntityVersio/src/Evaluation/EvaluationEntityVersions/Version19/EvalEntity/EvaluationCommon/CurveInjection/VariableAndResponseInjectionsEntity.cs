namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection
{
	/// <summary>
	/// Injections for the variable and the response of a plot; either may be null.
	/// </summary>
	public class VariableAndResponseInjectionsEntity
	{
		/// <summary>
		/// InjectionTypeAndIndexAndSubInjectionEntity for Variable. May be null.
		/// </summary>
		public InjectionTypeAndIndexAndSubInjectionEntity VariableInjection { get; set; }

		/// <summary>
		/// InjectionTypeAndIndexAndSubInjectionEntity for Response. May be null.
		/// </summary>
		public InjectionTypeAndIndexAndSubInjectionEntity ResponseInjection { get; set; }
	}
}
