/*
 * Adds the settings shared by exportable evaluation items: whether images are included, their
 * size, position and count per row, the table column option, whether excluded data is included,
 * and a list of per-group selections. Enum-typed properties convert between the model enums and
 * their stored counterparts through EnumConverter on every get and set, so the entity holds all
 * the state. Group selections are rebuilt as wrapper models from the entity list on each read.
 * VisibleGroupsSelection is the virtual hook that subclasses use to narrow what SelectedGroupKeys
 * reports.
 */
#nullable enable

#region

using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

#endregion

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport {
    public abstract class EvaluationExportEvaluationItemBaseModel : EvaluationExportBaseModel,
                                                                    IEvaluationExportThumbnailPlacementModel {
        private EvaluationExportEvaluationItemBaseEntity Entity { get; }

        public bool ImagesIncluded
        {
            get => Entity.ImagesIncluded;
            set => Entity.ImagesIncluded = value;
        }

        /// <summary>
        /// A new list of wrappers is built on every access, so two reads never return the same
        /// wrapper instances.
        /// </summary>
        private IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> AllGroupsSelection => Entity.GroupsSelection.Select (e => new EvaluationExportSettingsGroupSelectionModel (e)).ToList();

        public virtual IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> VisibleGroupsSelection => AllGroupsSelection;

        /// <summary>
        /// Goes through the virtual VisibleGroupsSelection, so a group that a subclass filters out
        /// is left out of the keys even when it is marked included.
        /// </summary>
        public IEnumerable<string> SelectedGroupKeys => VisibleGroupsSelection.Where (group => group.IsIncluded).Select (group => group.GroupKey).ToList();

        /// <summary>
        /// Checks every stored group, not only the visible ones, so a group hidden by a subclass
        /// still counts as rejected.
        /// </summary>
        public bool IsAnyGroupRejected => AllGroupsSelection.Any (g => g.IsRejectedInEvaluation);

        public ExportImageSize ImageSize
        {
            get => EnumConverter.MapByNameFast<ExportImageSize> (Entity.ImageSize);
            set => Entity.ImageSize = EnumConverter.MapByNameFast<ExportImageSizeDal> (value);
        }

        public bool IncludeExcludedData
        {
            get => Entity.IncludeExcludedData;
            set => Entity.IncludeExcludedData = value;
        }

        public ExportTableColumnOption TableColumnOption
        {
            get => EnumConverter.MapByNameFast<ExportTableColumnOption> (Entity.TableColumnOption);
            set => Entity.TableColumnOption = EnumConverter.MapByNameFast<ExportTableColumnOptionDal> (value);
        }

        public ExportImagePosition ImagePosition
        {
            get => EnumConverter.MapByNameFast<ExportImagePosition> (Entity.ImagePosition);
            set => Entity.ImagePosition = EnumConverter.MapByNameFast<ExportImagePositionDal> (value);
        }

        public int ImagesPerRow
        {
            get => Entity.ImagesPerRow;
            set => Entity.ImagesPerRow = value;
        }

        protected EvaluationExportEvaluationItemBaseModel(EvaluationExportEvaluationItemBaseEntity entity) : base (entity) {
            if (entity == null) {
                throw new ArgumentNullException (nameof(entity));
            }

            Entity = entity;
        }

        /// <summary>
        /// Hides the base version. It sets the base item id and include flag first, then starts
        /// with an empty group list, 800x600 images placed before the data, five images per row,
        /// displayed columns only, and excluded data included.
        /// </summary>
        public static new void AssignDefaults(EvaluationExportEvaluationItemBaseEntity entity, Guid itemId) {
            if (entity == null) {
                throw new ArgumentNullException (nameof(entity));
            }

            EvaluationExportBaseModel.AssignDefaults (entity, itemId);

            entity.GroupsSelection = new List<EvaluationExportSettingsGroupSelectionEntity>();
            entity.ImageSize = ExportImageSizeDal.Size800x600;
            entity.ImagesIncluded = true;
            entity.IncludeExcludedData = true;
            entity.TableColumnOption = ExportTableColumnOptionDal.DisplayedColumns;
            entity.ImagePosition = ExportImagePositionDal.BeforeData;
            entity.ImagesPerRow = 5;
        }

        /// <summary>
        /// Appends a new selection entity straight to the stored list without checking for an entry
        /// with the same key, so adding a key again creates a duplicate.
        /// </summary>
        public void AddGroupSelectionModel(string groupKey, bool isRejectedInEvaluation) {
            Entity.GroupsSelection.Add (EvaluationExportSettingsGroupSelectionModel.CreateDefaultEntity (groupKey, isRejectedInEvaluation));
        }
    }
}
