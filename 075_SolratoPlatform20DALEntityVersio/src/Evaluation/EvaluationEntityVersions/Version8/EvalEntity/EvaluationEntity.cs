/*
 * Gathers the stored settings of one evaluation (marker, variable-edit, solvent-correction,
 * template, export and report-point settings) into one object, which EvaluationEntityRoot wraps.
 * No member has an initializer. Every list and nested entity is null until a caller assigns it, so
 * readers must check for null.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity
{
    public class EvaluationEntity : ItemEntityBase
    {
        public bool IsHomeActive { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }
        public VariableEditEntity VariableEditEntity { get; set; }
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }
        public EvaluationExportEntity EvaluationExport { get; set; }
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }
        /// <summary>
        /// Run identifiers kept in list order; nothing here rejects duplicates or an empty list.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
        /// <summary>
        /// Kept as a single string; nothing here parses or checks its format.
        /// </summary>
        public string ReportToolSettings { get; set; }
    }
}
