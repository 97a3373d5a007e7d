/*
 * Holds the export items of an evaluation in one list. The list is typed to the base export
 * entity, so the KnownType attributes are what allow DataContract serialization to round-trip the
 * six listed concrete export types. An item of a subclass that is not listed cannot be serialized
 * through this list.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	[DataContract]
	[KnownType(typeof(EvaluationExportPropertiesEntity))]
	[KnownType(typeof(EvaluationExportReportPointTableEntity))]
	[KnownType(typeof(EvaluationExportSolventCorrectionEntity))]
	[KnownType(typeof(EvaluationExportSensorgramEntity))]
	[KnownType(typeof(EvaluationExportPlotEntity))]
	[KnownType(typeof(EvaluationExportKineticsAffinityEntity))]
	public class EvaluationExportEntity
	{
		/// <summary>
		/// The list is null until assigned, since nothing here creates it.
		/// </summary>
		[DataMember]
		public List<EvaluationExportBaseEntity> ExportItems { get; set; }
	}
#pragma warning restore 618, CS1591
}
