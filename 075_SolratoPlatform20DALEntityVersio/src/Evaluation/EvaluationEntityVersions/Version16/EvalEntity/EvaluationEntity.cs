using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity
{
    /// <summary>
    /// Entity class used by solrato
    /// </summary>
    public class EvaluationEntity : ItemEntityBase
    {
        /// <summary>
        /// Gets or sets the marker assignments for the runs of this evaluation.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the marker definition for this <see cref="EvaluationEntity"/>.
        /// </summary>
        public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the variable edit settings for each marker type.
        /// </summary>
        public VariableEditEntity VariableEditEntity { get; set; }

        /// <summary>
        /// Gets or sets the solvent correction settings.
        /// </summary>
        public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// Gets or sets an enumeration containing a message for each evaluation.
        /// </summary>
        public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        /// <summary>
        /// Gets or sets the evaluation export settings.
        /// </summary>
        public EvaluationExportEntity EvaluationExport { get; set; }

        /// <summary>
        /// Gets or sets the report point definitions.
        /// </summary>
        public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the run order of the lst item.
        /// </summary>
        public List<Guid> RunOrder { get; set; }

        /// <summary>
        /// Gets or sets the powerpoint export settings.
        /// </summary>
        public ReportToolEntity PowerPointExport { get; set; }

        /// <summary>
        /// Gets or sets the pdf export settings.
        /// </summary>
        public ReportToolEntity PortableDocumentFormatExport { get; set; }
    }

    /// <summary>
    /// Contains the XML namespaces for evaluation versioned entities.
    /// </summary>
    public static class VersionedEvaluationNamespaces
    {
        /// <summary>
        /// Version number of the entity.
        /// </summary>
        private const string Version = "16";

        /// <summary>
        /// Gets the integer version number of the entity.
        /// </summary>
        public static int VersionNumber
        {
            // The number is derived from the string constant, so the two cannot drift apart. For
            // example, "16" gives 16.
            get
            {
                // The invariant culture keeps the parse independent of the machine's regional
                // settings.
                return int.Parse(Version, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Always the current version
        /// </summary>
        public const string CurrentRootNamespace = "http://vendor.solrato.solrato8k.version.16.example/Vendor.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// The XML namespace of this version.
        /// </summary>
        private const string NamespaceVersion = "http://vendor.solrato.solrato8k.version.16.example/";

        /// <summary>
        /// The CLR namespace root. (The names with this string are converted)
        /// </summary>
        private const string ClrNamespaceRootOriginal = "Vendor.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

        /// <summary>
        /// This string is replaced with the ClrNamesespaceRoot + version for this entities.
        /// </summary>
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity";
    }

    /// <summary>
    /// Evaluation root entity for serialization
    /// </summary>
    public class EvaluationEntityRoot : EntityRoot
    {
        /// <summary>
        /// Gets or sets the evaluation entity.
        /// </summary>
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
