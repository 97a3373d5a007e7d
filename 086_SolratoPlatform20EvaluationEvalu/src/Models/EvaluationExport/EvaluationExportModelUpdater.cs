/*
 * Merges a newly built export entity into an existing one. The result takes its items, order and
 * membership from the new entity. Where an old item has the same type and item id as a new one,
 * the old item is kept in its place, so its settings survive. For evaluation items, only the group
 * list is replaced, and each group's include flag is carried over when the old list has the same
 * key.
 */
#nullable enable

#region

using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

#endregion

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport {
    internal static class EvaluationExportModelUpdater {
        public static void Update(EvaluationExportEntity oldEntity, EvaluationExportEntity
            newEntity) {
            var oldItems = oldEntity.ExportItems.ToList();
            oldEntity.ExportItems = newEntity.ExportItems.Select (newItem => CreateUpdatedExportItem (oldItems, newItem)).ToList();
        }

        private static EvaluationExportBaseEntity CreateUpdatedExportItem(IEnumerable<EvaluationExportBaseEntity> oldItems,
                                                                          EvaluationExportBaseEntity newItem) {
            // Uses the private Equals below, which requires the same runtime type and the same
            // ItemId. With no match the new item is used as is, and old items that match nothing
            // are dropped.
            var oldItem = oldItems.FirstOrDefault (o => Equals (o, newItem));
            if (oldItem == null) {
                return newItem;
            }

            if (oldItem is not EvaluationExportEvaluationItemBaseEntity oldEvaluationItem) {
                return oldItem;
            }

            // The cast succeeds because the match required identical runtime types and the old
            // item is an evaluation item.
            UpdateExportEvaluationItem (
                oldEvaluationItem,
                (EvaluationExportEvaluationItemBaseEntity) newItem);

            return oldItem;
        }

        private static void UpdateExportEvaluationItem(EvaluationExportEvaluationItemBaseEntity
            oldEvaluationItem, EvaluationExportEvaluationItemBaseEntity newEvaluationItem) {
            // Keys are compared ordinally, so case matters. Example: old {A: not included} and new
            // {A, B} give A not included and B with its new flag, while a key found only in the
            // old list disappears.
            foreach (var newSelection in newEvaluationItem.GroupsSelection) {
                var existing = oldEvaluationItem.GroupsSelection.FirstOrDefault (s => string.Equals (s.GroupKey, newSelection.GroupKey,
                    System.StringComparison.Ordinal));

                if (existing != null) {
                    newSelection.IsIncluded = existing.IsIncluded;
                }
            }

            // The old item now holds the new item's list object itself, not a copy.
            oldEvaluationItem.GroupsSelection = newEvaluationItem.GroupsSelection;
        }

        private static bool Equals(EvaluationExportBaseEntity entity1, EvaluationExportBaseEntity
            entity2) {
            return entity1.GetType() == entity2.GetType() && Equals (entity1.ItemId, entity2.ItemId);
        }
    }
}
