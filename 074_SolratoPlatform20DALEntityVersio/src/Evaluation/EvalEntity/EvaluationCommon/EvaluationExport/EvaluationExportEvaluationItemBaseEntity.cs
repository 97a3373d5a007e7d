/*
 * Abstract base for export items tied to an evaluation: image options, group selection, table
 * column option and whether excluded data is included.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
	public abstract class EvaluationExportEvaluationItemBaseEntity : EvaluationExportBaseEntity
	{
		public bool ImagesIncluded { get; set; }
		public List<EvaluationExportSettingsGroupSelectionEntity> GroupsSelection { get; set; }
		public ExportImageSizeDal ImageSize { get; set; }
		public bool IncludeExcludedData { get; set; }
		public ExportTableColumnOptionDal TableColumnOption { get; set; }
		public ExportImagePositionDal ImagePosition { get; set; }
		/// <summary>
		/// No range check, so 0 or negative values are stored as given.
		/// </summary>
		public int ImagesPerRow { get; set; }
	}
}
