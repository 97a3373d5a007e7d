using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity
{
    /// <summary>
    /// Root content of a saved evaluation item. It holds the marker assignments and definitions,
    /// variable edits, solvent correction, template messages, export settings, report point
    /// definitions, chart run order and report tool settings. Lists may be null when a file did not
    /// store them, so readers should check before enumerating them.
    /// </summary>
    public class EvaluationEntity : ItemEntityBase
    {
        /// <summary>
        /// Gets or sets whether current main tab is the home tab or else support or result tab.
        /// If true home tab is selected.
        /// If false support or result tabs are selected
        /// </summary>
        public bool IsHomeActive { get; set; }

        /// <summary>
        /// Gets or sets the marker assigment.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the marker definitions
        /// </summary>
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the entity object that represents the content of the VariableEdit tab
        /// </summary>
        public VariableEditEntity VariableEditEntity { get; set; }

        /// <summary>
        /// Gets or sets the entity object that represents the solvent correction settings
        /// </summary>
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// Gets or sets the EvaluationTemplateMessage
        /// </summary>
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        /// <summary>
        /// Gets or sets the export entity
        /// </summary>
        public EvaluationExportEntity EvaluationExport { get; set; }

        /// <summary>
        /// Report point definitions for the whole evaluation item. Report point keys that refer to
        /// them are compared elsewhere by type name, using an ordinal comparison.
        /// </summary>
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the state of run order in chart(s)
        /// </summary>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// Gets or sets the state of report tool settings
        /// </summary>
        public string ReportToolSettings { get; set; }

        /// <summary>
        /// Gets or sets whether or not to automatically apply the report tool settings of the evaluation item when opening the item in evaluation
        /// </summary>
        public bool ApplyReportToolSettingsAsMethod { get; set; }
    }
}
