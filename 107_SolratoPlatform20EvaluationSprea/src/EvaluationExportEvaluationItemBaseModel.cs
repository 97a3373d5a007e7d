/*
 * Shared model for exports that carry per-group selections and image settings. It keeps two
 * parallel lists of the same selections. One holds wrapper models in presentation order, which is
 * load order followed by the order entries were added. The other is the entity's GroupsSelection
 * list, kept sorted by ordinal GroupKey. Subclasses can narrow VisibleGroupsSelection, and
 * SelectedGroupKeys then follows that narrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
	public abstract class EvaluationExportEvaluationItemBaseModel : EvaluationExportBaseModel,
		IEvaluationExportThumbnailPlacementModel
	{
		/// <summary>
		/// Holds wrappers in the order they were added. These can differ from the sorted order of
		/// Entity.GroupsSelection after AddGroupSelectionModel runs.
		/// </summary>
		private readonly List<EvaluationExportSettingsGroupSelectionModel> _groupsSelectionInPresentationOrder;

		private EvaluationExportEvaluationItemBaseEntity Entity { get; }

		public bool ImagesIncluded
		{
			get => Entity.ImagesIncluded;
			set => Entity.ImagesIncluded = value;
		}

		public IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> GroupsSelectionInPresentationOrder =>
			_groupsSelectionInPresentationOrder;

		public virtual IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> VisibleGroupsSelection =>
			_groupsSelectionInPresentationOrder;

		/// <summary>
		/// Goes through the virtual VisibleGroupsSelection, so subclass filtering applies. It
		/// builds a new list on each read.
		/// </summary>
		public IEnumerable<string> SelectedGroupKeys => VisibleGroupsSelection
			.Where(g => g.IsIncluded)
			.Select(g => g.GroupKey)
			.ToList();

		/// <summary>
		/// Checks the full list, not VisibleGroupsSelection, so it reports rejected groups even
		/// when a subclass hides them.
		/// </summary>
		public bool IsAnyGroupRejected => _groupsSelectionInPresentationOrder.Any(g => g.IsRejectedInEvaluation);

		public ExportImageSize ImageSize
		{
			get => Entity.ImageSize.MapByNameFast<ExportImageSize>();

			set => Entity.ImageSize = value.MapByNameFast<ExportImageSizeDal>();
		}

		public bool IncludeExcludedData
		{
			get => Entity.IncludeExcludedData;
			set => Entity.IncludeExcludedData = value;
		}

		public ExportTableColumnOption TableColumnOption
		{
			get => Entity.TableColumnOption.MapByNameFast<ExportTableColumnOption>();
			set => Entity.TableColumnOption = value.MapByNameFast<ExportTableColumnOptionDal>();
		}

		public ExportImagePosition ImagePosition
		{
			get => Entity.ImagePosition.MapByNameFast<ExportImagePosition>();
			set => Entity.ImagePosition = value.MapByNameFast<ExportImagePositionDal>();
		}

		public int ImagesPerRow
		{
			get => Entity.ImagesPerRow;
			set => Entity.ImagesPerRow = value;
		}

		protected EvaluationExportEvaluationItemBaseModel(EvaluationExportEvaluationItemBaseEntity entity)
			: base(entity)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));
			Entity = entity;
			// Wrappers start out in the entity list's own order and wrap the same entity objects,
			// so IsIncluded changes reach the stored settings.
			_groupsSelectionInPresentationOrder = entity.GroupsSelection
				.Select(s => new EvaluationExportSettingsGroupSelectionModel(s))
				.ToList();
		}

		/// <summary>
		/// Hides the base AssignDefaults. It runs the base defaults first, then replaces
		/// GroupsSelection with an empty list, so any earlier selections are dropped.
		/// </summary>
		public static new void AssignDefaults(EvaluationExportEvaluationItemBaseEntity entity, Guid itemId)
		{
			if (entity is null) throw new ArgumentNullException(nameof(entity));
			EvaluationExportBaseModel.AssignDefaults(entity, itemId);
			entity.GroupsSelection = new List<EvaluationExportSettingsGroupSelectionEntity>();
			entity.ImageSize = ExportImageSizeDal.Medium;
			entity.ImagesIncluded = true;
			entity.IncludeExcludedData = true;
			entity.TableColumnOption = ExportTableColumnOptionDal.CurrentlyDisplayed;
			entity.ImagePosition = ExportImagePositionDal.OneRow;
			entity.ImagesPerRow = 5;
		}

		public void AddGroupSelectionModel(string groupKey, bool isRejectedInEvaluation)
		{
			var entity = EvaluationExportSettingsGroupSelectionModel
				.CreateDefaultEntity(groupKey, isRejectedInEvaluation);
			_groupsSelectionInPresentationOrder.Add(new EvaluationExportSettingsGroupSelectionModel(entity));
			// BinarySearch gives a valid position only if GroupsSelection is already sorted by the
			// same ordinal comparer. For example, with keys A and C, adding B returns -2, whose
			// complement 1 places B between them.
			var insertPosition = Entity.GroupsSelection
				.BinarySearch(entity, SelectionComparer.Default);
			// A duplicate key returns the index of the existing match, so the new entry goes in
			// next to it and duplicates are not rejected.
			if (insertPosition < 0)
				// this is a BinarySearch signal to show that an item should be inserted
				insertPosition = ~insertPosition;
			Entity.GroupsSelection.Insert(insertPosition, entity);
		}

		public void CopyGroupsSelectionFrom(EvaluationExportEvaluationItemBaseModel otherModel)
		{
			// After the copy, both models hold the same wrapper objects, so changing IsIncluded
			// through either model changes both.
			_groupsSelectionInPresentationOrder.Clear();
			_groupsSelectionInPresentationOrder.AddRange(otherModel.GroupsSelectionInPresentationOrder);
			Entity.GroupsSelection.Clear();
			Entity.GroupsSelection.AddRange(otherModel.Entity.GroupsSelection);
		}

		private class SelectionComparer : IComparer<EvaluationExportSettingsGroupSelectionEntity>
		{
			private SelectionComparer()
			{
			}

			public static readonly SelectionComparer Default = new SelectionComparer();

			public int Compare(EvaluationExportSettingsGroupSelectionEntity x,
				EvaluationExportSettingsGroupSelectionEntity y)
			{
				// Ordinal comparison is case-sensitive and goes by character code. Null keys sort
				// before every string.
				return string.CompareOrdinal(x?.GroupKey, y?.GroupKey);
			}
		}
	}
}
