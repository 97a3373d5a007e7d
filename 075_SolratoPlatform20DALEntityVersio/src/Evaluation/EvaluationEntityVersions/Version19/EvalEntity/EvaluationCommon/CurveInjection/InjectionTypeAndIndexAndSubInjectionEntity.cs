using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection
{
	/// <summary>
	/// Injection reference with a named sub injection.
	/// </summary>
	public class InjectionTypeAndIndexAndSubInjectionEntity
	{
		/// <summary>
		/// InjectionType
		/// </summary>
		public InjectionTypeDal InjectionType { get; set; }

		/// <summary>
		/// Index (0 to n-1)
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// NamedSubInjection Type
		/// </summary>
		public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
	}
}
