/*
 * Top-level evaluation record for schema version 6. It adds marker assignments and definitions,
 * variable edits, solvent correction, template messages, export settings, report point definitions
 * and a run order to the fields inherited from ItemEntityBase. It holds data only and has no
 * logic. No constructor sets anything, so every reference and list property starts null and
 * readers must check before use.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.VariableEdit;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity
{
    public class EvaluationEntity : EvaluationCommon.ItemEntityBase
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
        /// Run identifiers are kept in list order. The list is null when nothing has been assigned.
        /// </summary>
        public List<Guid> RunOrder { get; set; }

    }


}
