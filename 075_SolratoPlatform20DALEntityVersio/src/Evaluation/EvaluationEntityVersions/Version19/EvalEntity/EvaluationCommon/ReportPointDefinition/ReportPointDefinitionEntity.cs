using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportPointDefinition
{
	/// <summary>
	/// A ReportPoint defines either an absolute time or a time relative to an injection
	/// </summary>
	public class ReportPointDefinitionEntity
	{
		/// <summary>
		/// The name of the ReportPoint
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The time relative to the injection start
		/// </summary>
		public float RelativeTime { get; set; }

		/// <summary>
		/// If the window is bigger than zero, then the report point
		/// is a mean report point defined by an absolute start time
		/// and a relative end time.
		/// </summary>
		public int Window { get; set; }

		/// <summary>
		/// Indicates if the report point has been defined to be a baseline report point
		/// </summary>
		public bool Baseline { get; set; }

		/// <summary>
		/// The injection for which the report point has been recorded
		/// </summary>
		public InjectionTypeDal InjectionType { get; set; }

		/// <summary>
        /// If Injection or YAnalyte and NamedInjection not None, the NamedSubInjectionType to be applied for ReportTool
		/// </summary>
		public NamedSubInjectionTypeDal NamedSubInjection { get; set; }

		/// <summary>
		/// Indicator if ReportPoint is relative or absolute
		/// </summary>
		public RelativePositionDal RelativePositionDal { get; set; }

		/// <summary>
		/// If RelativeToUserDefined, the ReportPoint to which it is related.
		/// </summary>
		public string RelativeReportPointName { get; set; }

		/// <summary>
		/// Determines if the ReportPoint is actually used in the Adjustment, DerivedReportPointsProcessSetting, etc.
		/// </summary>
		public bool IsUsed { get; set; }

		/// <summary>
		/// Determines if this ReportPoint is a predefined ReportPoint
		/// </summary>
		public bool IsPredefined { get; set; }
	}
}
