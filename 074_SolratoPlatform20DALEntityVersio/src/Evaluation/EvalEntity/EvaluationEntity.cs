/*
 * Holds the evaluation-wide settings of one evaluation as plain settable properties, with no logic
 * of its own, on top of ItemEntityBase. EvaluationEntityRoot wraps it. No constructor is defined,
 * so every reference property starts null, including the lists.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity
{
    /// <summary>
    /// Marker assignments are also stored separately on PlotEntity and SensorgramEntity. Nothing in
    /// these types links those copies to this one.
    /// </summary>
    public class EvaluationEntity : EvaluationCommon.ItemEntityBase
    {
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        public VariableEditEntity VariableEditEntity { get; set; }

        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        public EvaluationExportEntity EvaluationExport { get; set; }

        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// The order of the Guids in the list is the only ordering this type keeps. The code does
        /// not stop duplicates.
        /// </summary>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// PowerPointExport and PortableDocumentFormatExport share the ReportToolEntity type, so
        /// only the property name tells the two exports apart.
        /// </summary>
        public ReportToolEntity PowerPointExport { get; set; }

        public ReportToolEntity PortableDocumentFormatExport { get; set; }
    }
}
