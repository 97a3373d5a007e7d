/*
 * Renames report points that use one of five shared default names so they carry their injection
 * type: the name gets the type's label as a prefix and is lowercased. Renamed values are no longer
 * in the name set, so repeated calls leave them unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;
using DalReportPointDefinitionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity;
using DalReportPointKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version2To3
{
	internal static class ReportPointConverterVersion2To3
	{
		/// <summary>
		/// Matched exactly and case-sensitively by the AfterMap overloads; any other spelling is
		/// left as is.
		/// </summary>
		private static readonly ICollection<string> Names = new HashSet<string>(new[] { "Baseline", "Binding early", "Binding late", "Stability early", "Stability late" });
		private static readonly IReadOnlyDictionary<InjectionTypeDal, string> TypeMap = new Dictionary<InjectionTypeDal, string>
		{
			{ InjectionTypeDal.Analyte, "Analyte" },
			{ InjectionTypeDal.SingleCycleKinetics, "SCK" },
			{ InjectionTypeDal.Aba, "A-B-A" }
		};

		/// <summary>
		/// Types missing from TypeMap keep their name, e.g. SingleCycleKinetics with "Binding
		/// early" becomes "SCK binding early".
		/// </summary>
		public static void AfterMap(DalReportPointDefinitionEntity target)
		{
			if (Names.Contains(target.Name) && TypeMap.ContainsKey(target.InjectionType))
				target.Name = TypeMap[target.InjectionType] + " " + target.Name.ToLower(CultureInfo.CurrentCulture);
		}

		public static void AfterMap(DalReportPointKeyEntity target)
		{
			if (Names.Contains(target.ReportPointType) && TypeMap.ContainsKey(target.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType))
				target.ReportPointType = TypeMap[target.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType] + " " + target.ReportPointType.ToLower(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Matches by prefix rather than exact name and always uses the Analyte label, e.g.
		/// "Baseline 2" becomes "Analyte baseline 2"; null is returned unchanged.
		/// </summary>
		public static string MapFrom(string reportPointName)
		{
			if (reportPointName != null && Names.Any(n => reportPointName.StartsWith(n, StringComparison.Ordinal)))
				reportPointName = TypeMap[InjectionTypeDal.Analyte] + " " + reportPointName.ToLower(CultureInfo.CurrentCulture);
			return reportPointName;
		}
	}
}
