/*
 * Defines the top-level evaluation data for this schema version. One entity gathers marker,
 * variable-edit, solvent-correction, template-message, export and report-point settings alongside
 * run ordering and report-tool text. Every member is an auto-property with no initializer, so
 * lists and child entities stay null until a reader or mapper assigns them.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity
{
    /// <summary>
    /// Takes its common item fields from ItemEntityBase and adds only evaluation-wide settings.
    /// </summary>
    public class EvaluationEntity : ItemEntityBase
    {
        public bool IsHomeActive { get; set; }
        /// <summary>
        /// Run identifiers are kept as a list, so their stored order is preserved; nothing here
        /// rejects duplicates.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
        /// <summary>
        /// Stored as a plain string; nothing in this class parses or validates its content.
        /// </summary>
        public string ReportToolSettings { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }
        public VariableEditEntity VariableEditEntity { get; set; }
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }
        
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        public EvaluationExportEntity EvaluationExport { get; set; }
        
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Default: false
        /// </summary>
        public bool ApplyReportToolSettingsAsMethod { get; set; }
    }
}
