/*
 * Holds the top-level settings of an evaluation as a plain property bag. It extends ItemEntityBase
 * and groups together marker assignments and definitions, variable edits, solvent correction,
 * template messages, export settings, report point definitions, a run order of Guids and report
 * tool settings. No member has logic or a default, so every reference and list stays null until a
 * caller or a serializer sets it. EvaluationEntityRoot in the same namespace carries one instance
 * as its payload.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.VariableEdit;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity
{
    public class EvaluationEntity : EvaluationCommon.ItemEntityBase
    {
        /// <summary>
        /// Starts false, as does ApplyReportToolSettingsAsMethod, because no constructor sets
        /// either flag.
        /// </summary>
        public bool IsHomeActive { get; set; }

        // Evaluation templates: Markers
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        // Evaluation templates: Markers
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }
        /// <summary>
        /// These two property names keep the Entity suffix. Under name-based serialization the
        /// property name is the stored name, so renaming either one changes the data format.
        /// </summary>
        public VariableEditEntity VariableEditEntity { get; set; }
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }
        // Evaluation template: Needed for the generation of the report
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }
        // Evaluation templates: Export
        public EvaluationExportEntity EvaluationExport { get; set; }
        // Evaluation templates: Report point definitions
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        // Template: Order    
        public List<System.Guid> RunOrder { get; set; }
        // Template: Report
        public string ReportToolSettings { get; set; }
        /// <summary>
        /// Stored independently of ReportToolSettings, so setting one never changes the other.
        /// </summary>
        public bool ApplyReportToolSettingsAsMethod { get; set; }
    }
}
