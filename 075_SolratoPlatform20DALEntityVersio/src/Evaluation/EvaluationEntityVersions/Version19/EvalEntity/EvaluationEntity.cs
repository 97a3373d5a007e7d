/*
 * Top of the version 19 evaluation schema. It is an item entity that gathers marker assignments
 * and definitions, variable edits, solvent correction, template messages, export settings, report
 * point definitions, a run order and two report tool exports, and it is itself held by
 * EvaluationEntityRoot.
 */
#region

using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity
{
    /// <summary>
    /// Inherits its item fields from EvaluationCommon.ItemEntityBase and adds only the members
    /// below.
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
        /// Defaults to true through the property initializer, which runs on construction. A
        /// serializer that skips constructors leaves the C# default of false.
        /// </summary>
        public bool IsDespikingOnlyPerformedOnTheFinalSensorgram { get; set; } = true;
        /// <summary>
        /// Run identifiers kept as an ordered list. It stays null until assigned, as do all list
        /// properties here.
        /// </summary>
        public List<System.Guid> RunOrder { get; set; }
        /// <summary>
        /// PowerPointExport and PortableDocumentFormatExport share the ReportToolEntity type, so
        /// each output format has its own set of report tool settings.
        /// </summary>
        public ReportToolEntity PowerPointExport { get; set; }
        public ReportToolEntity PortableDocumentFormatExport { get; set; }

    }
}
