using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity
{
    /// <summary>
    /// Entity object containing all essential information of the evaluation item.
    /// </summary>
    public class EvaluationEntity : EvaluationCommon.ItemEntityBase
    {
        /// <summary>
        /// Marker Assignments in the Run Definition.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Marker Definitions in the Run Definition.
        /// </summary>
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        /// <summary>
        /// Variable Edit.
        /// </summary>
        public VariableEditEntity VariableEditEntity { get; set; }

        /// <summary>
        /// Settings related to the Solvent correction.
        /// </summary>
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// Evaluation template messages.
        /// </summary>
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        /// <summary>
        /// Export settings.
        /// </summary>
        public EvaluationExportEntity EvaluationExport { get; set; }

        /// <summary>
        /// Report point definitions.
        /// </summary>
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Order of experiment in the evaluation item.
        /// </summary>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// PowerPointExport settings.
        /// </summary>
        public ReportToolEntity PowerPointExport { get; set; }

        /// <summary>
        /// PortableDocumentFormatExport settings.
        /// </summary>
        public ReportToolEntity PortableDocumentFormatExport { get; set; }
    }
}
