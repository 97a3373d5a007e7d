/*
 * Holds the saved state of one evaluation in the version-4 schema. It carries a flag, marker
 * assignments and marker definitions, variable edit and solvent correction settings, template
 * messages, export settings, report point definitions, and an ordered list of run identifiers. The
 * class has no logic of its own, so other code fills and reads every property.
 * EvaluationEntityRoot wraps one instance of it. No property has an initializer, so each list and
 * nested entity stays null until it is assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationTemplate;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerDefinitions;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ReportPointDefinition;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SolventCorrection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EvaluationEntity : ItemEntityBase
    {
        public bool IsHomeActive { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        public VariableEditEntity VariableEditEntity { get; set; }

        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// The list is not created here, so an empty list and a missing list are different states.
        /// </summary>
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        public EvaluationExportEntity EvaluationExport { get; set; }

        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// The list keeps the order in which runs are stored. Nothing here prevents the same Guid
        /// from appearing twice.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
    }
}
