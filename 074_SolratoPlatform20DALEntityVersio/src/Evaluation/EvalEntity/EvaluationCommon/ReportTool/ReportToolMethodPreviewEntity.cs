/*
 * Holds a report tool method preview: a version and a list of sections, each a named list of
 * key/value parameters.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool
{
	public class ReportToolMethodPreviewEntity
	{
		/// <summary>
		/// Version can hold these named negative markers. A new instance has Version 0, which is
		/// neither of them.
		/// </summary>
		public const int NoSettingsDefinedVersion = -1;
		public const int NoPreviewAvailableVersion = -2;
		public int Version { get; set; }
		public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
	}

	/// <summary>
	/// One preview line, with its key and value both as strings.
	/// </summary>
	public class ReportToolMethodPreviewParameterEntity
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}

	public class ReportToolMethodPreviewSectionEntity
	{
		public string Section { get; set; }
		public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }
	}
}
