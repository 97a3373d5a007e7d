/*
 * Derives directly from the export base rather than the item export base. It therefore declares
 * its own image options, and it has a channel-and-cycle sort order where the item exports have
 * group selection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportSolventCorrectionEntity : EvaluationExportBaseEntity
	{
		public bool ImagesIncluded { get; set; }

		public ExportImageSizeDal ImageSize { get; set; }

		public ExportSortByChannelCycleDal SortBy { get; set; }

		public ExportImagePositionDal ImagePosition { get; set; }

		public int ImagesPerRow { get; set; }
	}
#pragma warning restore 618, CS1591
}
