/*
 * Abstract base for exporting an evaluation item. It adds image options, group selection,
 * inclusion of rejected and excluded data, and the table column choice; the sensorgram, plot and
 * kinetics-affinity exports derive from it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
	{
		public bool ImagesIncluded { get; set; }

		public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }

		public ExportImageSizeDal ImageSize { get; set; }

		public bool IncludeRejectedAndExcludedData { get; set; }

		public ExportTableColumnOptionDal TableColumnOption { get; set; }

		public ExportImagePositionDal ImagePosition { get; set; }

		/// <summary>
		/// A plain int with no range check, defaulting to 0 when not set.
		/// </summary>
		public int ImagesPerRow { get; set; }
	}
#pragma warning restore 618, CS1591
}
