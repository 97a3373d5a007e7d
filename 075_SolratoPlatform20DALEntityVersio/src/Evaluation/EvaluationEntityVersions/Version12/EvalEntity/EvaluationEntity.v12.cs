/*
 * Holds the top-level settings of one evaluation as a plain property bag on top of ItemEntityBase:
 * marker assignments and definitions, variable edits, solvent correction, template messages,
 * export settings, report point definitions, a run order and report tool settings. None of the
 * properties is initialized here, so every reference and list stays null until a caller or
 * deserializer fills it. The report tool settings come as two string-and-flag pairs: one for
 * general settings and one for portable document format settings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity
{
	using System.Collections.Generic;

	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerDefinitions;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ReportPointDefinition;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SolventCorrection;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationTemplate;

	public class EvaluationEntity : Version12.EvalEntity.EvaluationCommon.ItemEntityBase
	{
		public MarkerAssignmentsEntity MarkerAssignments { get; set; }

		public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

		public VariableEditEntity VariableEditEntity { get; set; }

		public SolventCorrectionEntity SolventCorrectionEntity { get; set; }
		
		public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

		public EvaluationExportEntity EvaluationExport { get; set; }

		public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

		/// <summary>
		/// A plain list of Guids that keeps the order in which entries were stored; nothing here
		/// rejects duplicates.
		/// </summary>
		public List<System.Guid> RunOrder { get; set; }

		public string ReportToolSettings { get; set; }

		/// <summary>
		/// Paired with ReportToolSettings above and false unless set; the settings string is stored
		/// without being read or checked here.
		/// </summary>
		public bool ApplyReportToolSettingsAsMethod { get; set; }

		public string ReportToolPortableDocumentFormatSettings { get; set; }

		public bool ApplyReportToolPortableDocumentFormatSettingsAsMethod { get; set; }
	}
}
