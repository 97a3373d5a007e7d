/*
 * Holds the top-level version 14 evaluation data as plain settable properties, with no logic of
 * its own. An EvaluationEntityRoot wraps one instance. Each property points to a sub-entity from
 * the EvaluationCommon namespaces, so reading or converting a stored evaluation means walking from
 * the root down through these properties. Every property is a reference or a list that stays null
 * until something assigns it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationTemplate;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportPointDefinition;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SolventCorrection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit;

    using System;
    using System.Collections.Generic;

    public class EvaluationEntity : ItemEntityBase
    {
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        public VariableEditEntity VariableEditEntity { get; set; }

        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        public EvaluationExportEntity EvaluationExport { get; set; }

        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// The list position carries the order, so inserting or sorting entries changes the stored
        /// sequence; nothing here rejects duplicate Guids.
        /// </summary>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// Two ReportToolEntity settings of the same type are kept side by side, one per property,
        /// and each may be null on its own.
        /// </summary>
        public ReportToolEntity PowerPointExport { get; set; }

        public ReportToolEntity PortableDocumentFormatExport { get; set; }
    }
}
