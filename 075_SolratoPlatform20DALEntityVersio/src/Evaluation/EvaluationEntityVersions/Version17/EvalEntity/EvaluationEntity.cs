using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity
{
	/// <summary>
	///     This is the entity for the complete evaluation.
	///		Various entities consist of the whole evaluation entity
	///		
	/// </summary>
	public class EvaluationEntity : EvaluationCommon.ItemEntityBase
	{
		/// <summary>
		///     This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public MarkerAssignmentsEntity MarkerAssignments { get; set; }

		/// <summary>
		///     This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public MarkerDefinitionsEntity MarkerDefinitions { get; set; }

		/// <summary>
		/// This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public VariableEditEntity VariableEditEntity { get; set; }
		
		/// <summary>
		/// This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public SolventCorrectionEntity SolventCorrectionEntity { get; set; }

		/// <summary>
		/// This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public List<EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }

		/// <summary>
		/// This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public EvaluationExportEntity EvaluationExport { get; set; }
		
		/// <summary>
		/// This is only here to support DataContractSerializer. This is not needed for the new Contract-less Json serializer.
		/// </summary>
		public List<ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }
		
		/// <summary>
		/// Run identifiers in the order they are kept for this evaluation.
		/// </summary>
		public List<Guid> RunOrder { get; set; }

		/// <summary>
		///     ReportTool object including settings used last time
		///     user export evaluation to Powerpoint.
		/// </summary>
		public ReportToolEntity PowerPointExport { get; set; }

		/// <summary>
		///     ReportTool object including settings used last time
		///     user export evaluation to pdf.
		/// </summary>
		public ReportToolEntity PortableDocumentFormatExport { get; set; }

	}

	/// <summary>
	/// Version constants used to build the data contract namespaces for this stored format.
	/// Changing Version changes every namespace built from it, so data written under the old value
	/// would no longer match.
	/// </summary>
	public static class VersionedEvaluationNamespaces
	{
		/// <summary>
		/// Version is only referenced while serializing entity using DataContractSerializer
		/// </summary>
		private const string Version = "17";

		/// <summary>
		///     Version is only referenced while serializing entity using DataContractSerializer
		///     
		/// </summary>
		public const string CurrentRootNamespace = "http://cydatra.solrato.solrato8k.version." + Version +
		                                           "/CydaTra.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";

		/// <summary>
		/// Version is only referenced while serializing entity using DataContractSerializer
		/// </summary>
		private const string NamespaceVersion = "http://cydatra.solrato.solrato8k.version." + Version + "/";
		/// <summary>
		/// ClrNamespaceRootOriginal keeps the older CLR namespace text, while ClrNamespaceRoot
		/// names the namespace these classes live in now; both strings must stay exactly as written
		/// to match stored data.
		/// </summary>
		private const string ClrNamespaceRootOriginal = "CydaTra.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
		public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version" + Version + ".EvalEntity";
		/// <summary>
		/// Version is only referenced while serializing entity using DataContractSerializer
		/// </summary>
		public static int VersionNumber
		{
			// Parses the constant with the invariant culture so the result is 17 on every machine,
			// whatever the current culture.
			get { return int.Parse(Version, CultureInfo.InvariantCulture); }
		}
	}

	/// <summary>
	/// Root wrapper that carries the whole evaluation entity when it is stored.
	/// </summary>
	public class EvaluationEntityRoot : Solrato.Platform20.DAL.Entity.Version.Common.EntityRoot
	{
		public EvaluationEntity EvaluationEntity { get; set; } 
	}

	
}
