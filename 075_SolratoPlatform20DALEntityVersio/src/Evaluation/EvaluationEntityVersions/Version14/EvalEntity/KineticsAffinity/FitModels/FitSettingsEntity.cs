/*
 * Describes one fit model: identifier, name, purpose, description, model type, the expression and
 * variable, injection, template and report parameters, and grouping mode.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels
{
	public class FitSettingsEntity
	{
		public string Identifier { get; set; }
		public string Name { get; set; }
		public FitPurposeDal FitPurpose { get; set; }
		public string Description { get; set; }
		public ModelTypeDal ModelType { get; set; }
		public string Expression { get; set; }
		public string Variable { get; set; }
		public ParameterInjection Injection { get; set; }
		public TemplateParameterCollectionEntity TemplateParameters { get; set; }
		public ReportParameterCollectionEntity ReportParameters { get; set; }
		public KineticGroupingModeDal GroupingMode { get; set; }

		/// <summary>
		/// MemberwiseClone copies every field, so strings, enums and Injection keep the source's
		/// values or references. Only the two parameter collections get their own copies, so their
		/// items can be edited without touching the source. A null TemplateParameters or
		/// ReportParameters throws NullReferenceException.
		/// </summary>
		public FitSettingsEntity Clone()
		{
			FitSettingsEntity c = (FitSettingsEntity) MemberwiseClone();
			c.TemplateParameters = TemplateParameters.Clone();
			c.ReportParameters = ReportParameters.Clone();
			return c;
		}
	}
}
