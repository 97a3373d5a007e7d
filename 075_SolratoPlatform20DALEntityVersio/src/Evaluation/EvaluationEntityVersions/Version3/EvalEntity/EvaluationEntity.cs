/*
 * Holds the stored state of one evaluation in this version's format: a home-activity flag, marker
 * assignments and definitions, variable edits, solvent correction, template messages, export
 * settings, report point definitions and a run order. It is a plain data holder with no logic of
 * its own. Every member is an auto-property with no initializer, so each reference member stays
 * null until a reader or mapper assigns it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity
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
        /// Run identifiers kept as a list, so the stored sequence keeps insertion order; nothing
        /// here prevents the same Guid from appearing twice.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
    }
}
