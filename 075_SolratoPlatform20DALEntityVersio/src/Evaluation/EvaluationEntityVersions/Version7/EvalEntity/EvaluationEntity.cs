/*
 * Holds the top-level stored state of an evaluation in the version 7 layout. That state covers a
 * home flag, marker assignments and definitions, variable edits, solvent correction, template
 * messages, export settings, report point definitions and a run order. Every member is a plain
 * auto-property with no default.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ReportPointDefinition;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity
{
    /// <summary>
    /// Inherits the members of ItemEntityBase and adds no constructor, so a new instance has
    /// IsHomeActive false and every other property null.
    /// </summary>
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
        /// The list keeps the order it is given in, and nothing in this type stops the same Guid
        /// from appearing more than once.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
    }
}
