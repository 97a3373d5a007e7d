/*
 * Method preview made of a version number and a list of sections of parameters.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool
{
	public class ReportToolMethodPreviewEntity
	{
		/// <summary>
		/// Version takes one of these two negative marker values when no settings are defined or no
		/// preview is available.
		/// </summary>
		public const int NoSettingsDefinedVersion = -1;
		public const int NoPreviewAvailableVersion = -2;

		public int Version { get; set; }
		public List<ReportToolMethodPreviewSectionEntity> Data { get; set; }
	}
}
