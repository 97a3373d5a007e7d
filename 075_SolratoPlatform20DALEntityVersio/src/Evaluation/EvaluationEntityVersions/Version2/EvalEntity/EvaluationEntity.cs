/*
 * Holds the saved state of one evaluation as a property bag that extends ItemEntityBase. The state
 * covers marker assignments and definitions, variable edits, solvent correction, template
 * messages, export settings, report point definitions and the run order. There is no logic here
 * and no constructor, so every reference and list property starts null and the flag starts false
 * until a loader or caller assigns them.
 */
#pragma warning disable 1591

#region Using Directives

using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity
{
	public class EvaluationEntity : ItemEntityBase
	{
		public bool IsHomeActive { get; set; }
		public MarkerAssignmentsEntity MarkerAssignments { get; set; }
		public MarkerDefinitionsEntity MarkerDefinitions { get; set; }
		public VariableEditEntity VariableEditEntity { get; set; }

	    public SolventCorrectionEntity SolventCorrectionEntity { get; set; }
		/// <summary>
		/// Unlike CurveFilterEntity, the lists here are not created lazily, so readers must check
		/// for null before iterating.
		/// </summary>
		public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }
		public EvaluationExportEntity EvaluationExport { get; set; }
		public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }
		/// <summary>
		/// Run identifiers held in a List, which keeps them in the order they were added.
		/// </summary>
		public List<Guid> RunOrder { get; set; }
	}
}
