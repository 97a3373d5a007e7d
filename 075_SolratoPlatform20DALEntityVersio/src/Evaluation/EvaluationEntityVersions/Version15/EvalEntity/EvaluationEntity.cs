using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationTemplate;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportPointDefinition;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit;

    /// <summary>
    ///     This class represents the entire evaluationItem document.
    /// </summary>
    public class EvaluationEntity : ItemEntityBase
    {
        /// <summary>
        /// Gets or sets the MarkerAssignments
        /// </summary>
        /// <value>The marker assignments.</value>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the MarkerDefinitions.
        /// </summary>
        /// <value>The marker definitions.</value>
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the Variable Edit
        /// </summary>
        /// <value>The variable edit entity.</value>
        public VariableEditEntity VariableEditEntity { get; set; }

        /// <summary>
        /// Gets or sets the Report Toll Solvent Correction
        /// </summary>
        /// <value>The solvent correction entity.</value>
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// Gets or sets the EvaluationTemplateMessages
        /// </summary>
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        /// <summary>
        /// Gets or sets the Evaluation Export
        /// </summary>
        /// <value>The evaluation export.</value>
        public EvaluationExportEntity EvaluationExport { get; set; }

        /// <summary>
        /// Gets or sets the Report PointDefinitions
        /// </summary>
        /// <value>The report point definitions.</value>
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the Run order
        /// </summary>
        /// <value>The run order.</value>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// Gets or sets the power point export.
        /// </summary>
        /// <value>The power point export.</value>
        public ReportToolEntity PowerPointExport { get; set; }

        /// <summary>
        /// Gets or sets the PortableDocumentFormat export.
        /// </summary>
        public ReportToolEntity PortableDocumentFormatExport { get; set; }

    }
}
