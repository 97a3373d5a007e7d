using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity
{
  /// <summary>
  /// The Evaluation entity.
  /// </summary>
  public class EvaluationEntity : ItemEntityBase
  {
    /// <summary>
    /// Information about the marker selection stored bye the user.
    /// </summary>
    public MarkerAssignmentsEntity MarkerAssignments { get; set; }

    /// <summary>
    /// All marker defintions of the Project.
    /// </summary>
    public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

    /// <summary>
    /// All user defined variables.
    /// </summary>
    public VariableEditEntity VariableEditEntity { get; set; }

    /// <summary>
    /// Manages solvent correction sources for SPR diagnostic
    /// </summary>
    public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

    /// <summary>
    /// Messages presented on the GUI.
    /// Templates that should be presented to the user.
    /// </summary>
    public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }
    
    /// <summary>
    /// Represent what the user sellected for export.
    /// </summary>
    public EvaluationExportEntity EvaluationExport { get; set; }

    /// <summary>
    /// All report point definitions.
    /// </summary>
    public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

    /// <summary>
    /// Current run order.
    /// </summary>
    public List<Guid> RunOrder { get; set; }

    /// <summary>
    /// Stores the report tool settings for the current session.
    /// </summary>
    public string ReportToolSettings { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to apply the report tool settings of this method entity.
    /// </summary>
    public bool ApplyReportToolSettingsAsMethod { get; set; }

    /// <summary>
    /// Stores the report tool PDF settings for the current session.
    /// </summary>
    public string ReportToolPortableDocumentFormatSettings { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to apply the report tool PDF settings of this method entity.
    /// </summary>
    public bool ApplyReportToolPortableDocumentFormatSettingsAsMethod { get; set; }
  }
}
