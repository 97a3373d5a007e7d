using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MarkerDefins = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerDefinitions;
using MarkerAssign = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerAssignment;
using AbsorbedWater = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SolventCorrection;
using EvaluationExport = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport;
using ReportPointDefinition = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ReportPointDefinition;
using EvaluationTemplateMessage = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationTemplate;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity
{
    /// <summary>
    /// The root of a stored evaluation. Every reference and list property stays null until
    /// assigned, so readers must handle a missing section.
    /// </summary>
    public class EvaluationEntity: EvaluationCommon.ItemEntityBase
    {
        /// <summary>
        /// Determines whether this instance is Home is active.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is home active; otherwise, <c>false</c>.
        /// </returns>
        public bool IsHomeActive { get; set; }

        /// <summary>
        /// Gets or sets the marker assignments.
        /// </summary>
        /// <value>The marker assignments.</value>
        public MarkerAssign.MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the marker definitions.
        /// </summary>
        /// <value>The marker definitions.</value>
        public MarkerDefins.MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the variable edit entity.
        /// </summary>
        /// <value>The variable edit entity.</value>
        public EvaluationCommon.VariableEdit.VariableEditEntity VariableEditEntity { get; set; }

        /// <summary>
        /// Gets or sets the solvent correction entity.
        /// </summary>
        /// <value>The solvent correction entity.</value>
        public AbsorbedWater.SolventCorrectionEntity SolventCorrectionEntity { get; set; }

        /// <summary>
        /// Gets or sets the evaluation template messages.
        /// </summary>
        /// <value>The evaluationTemplate messages that are shown during creation of evaluation object based on template</value>
        public List<EvaluationTemplateMessage.EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

        /// <summary>
        /// Gets or sets the evaluation's export settings.
        /// </summary>
        /// <value>The evaluation export settings.</value>
        public EvaluationExport.EvaluationExportEntity EvaluationExport { get; set; }

        /// <summary>
        /// Gets or sets the report point definitions.
        /// </summary>
        /// <value>The report point definitions.</value>
        public List<ReportPointDefinition.ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the run GUID order.
        /// </summary>
        /// <value>The evaluation's run order.</value>
        public List<Guid> RunOrder { get; set; }
    }
    /// <summary>
    /// Namespace constants for serialization. They are built from Version at compile time, so
    /// changing Version moves every stored element into a new namespace.
    /// </summary>
    public static class VersionedNamespaces
    {
        /// <summary>
        /// Version number of this EvalSpecification
        /// Used for serialization, can't link it to the AssemblyVersion because it is a constant
        /// </summary>
        private const string Version = "1";

        /// <summary>
        /// The current root namespace.
        /// </summary>
        public const string CurrentRootNamespace = "http://evaluation.example/version." + Version + @"/Evaluation.EvalEntity";

        /// <summary>
        /// The namespace version
        /// </summary>
        private const string NamespaceVersion = "http://evaluation.example/version." + Version + "/";
        /// <summary>
        /// The CLR namespace root original
        /// </summary>
        private const string ClrNamespaceRootOriginal = @"GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";           // Do not change, it is not a typo. This is how it was in original DataAccessSettings.xml, but we keep it for compatibility
        /// <summary>
        /// The CLR namespace root
        /// </summary>
        public const string ClrNamespaceRoot = @"Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + @".EvalEntity";

        /// <summary>
        /// Gets a value indicating Version number of this EvalSpecification.
        /// Used for serialization, can't link it to the AssemblyVersion because it is a constant.
        /// </summary>
        public static int VersionNumber
        {
            // Parsed on every read. With Version "1" it returns 1.
            get
            {
                // Invariant culture parses the constant the same way whatever the system culture
                // is.
                return int.Parse(Version, System.Globalization.CultureInfo.InvariantCulture);   // Use fixed format in case system is configured with non-integer culture
            }
        }
    }

    /// <summary>
    /// Wraps the evaluation for storage. EvaluationEntity may be null when the stored data holds
    /// none.
    /// </summary>
    public class EvaluationEntityRoot : Version.Common.EntityRoot
    {   
       
        /// <summary>
        /// The only payload beyond what the base root carries.
        /// </summary>
        public EvaluationEntity EvaluationEntity { get; set; }      
    }
}
