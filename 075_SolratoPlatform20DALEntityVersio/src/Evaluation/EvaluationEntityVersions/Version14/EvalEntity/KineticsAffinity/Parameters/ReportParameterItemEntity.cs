/*
 * Describes one report parameter: name, unit, format, expression, and whether it is displayed and
 * shown in the table.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters {
	public class ReportParameterItemEntity {
		public string Name { get; set; }
		public string Unit { get; set; }
		public ParameterFormat Format { get; set; }
		public string Expression { get; set; }
		public bool Displayed { get; set; }
		public bool TableDisplayed { get; set; }

		/// <summary>
		/// MemberwiseClone copies every field at once, so a field added later is copied too without
		/// changing this method.
		/// </summary>
		public ReportParameterItemEntity Clone() {
			return (ReportParameterItemEntity) MemberwiseClone();
		}
	}
}
