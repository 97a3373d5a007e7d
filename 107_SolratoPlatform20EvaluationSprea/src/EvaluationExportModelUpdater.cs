/*
 * Rebuilds an old export model's item list in the order of a new model's items, while keeping the
 * old item instances and the user's choices where the two models match. Update pairs each new item
 * with an old item of the same runtime type and ItemId. A new item with no match is taken as it
 * is. Old items with no counterpart in the new model are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides functionality to update an <see cref="EvaluationExportModel"/> from another <see cref="EvaluationExportModel"/>.
    /// Due to restrictions that prism imposes concerning non default constructors, values need to be copied.
    /// </summary>
    public static class EvaluationExportModelUpdater
    {
        /// <summary>
        /// Updates the first model with properties from the model 2.
        /// </summary>
        /// <param name="oldModel">The first model.</param>
        /// <param name="newModel">The model2.</param>
        public static void Update(EvaluationExportModel oldModel, EvaluationExportModel newModel)
        {
            // AssignExportItems clears and refills the live list behind ExportItems, so matching
            // runs against this copy.
            List<EvaluationExportBaseModel> oldItems = oldModel.ExportItems.ToList();
            oldModel.AssignExportItems(newModel.ExportItems.Select(newItem => CreateUpdatedExportItem(oldItems, newItem)).ToList());
        }

        private static EvaluationExportBaseModel CreateUpdatedExportItem(IEnumerable<EvaluationExportBaseModel> oldItems, EvaluationExportBaseModel newItem)
        {
            var oldItem = oldItems.FirstOrDefault(o => ItemModelEquals(o, newItem));
            if (oldItem == null)
            {
                return newItem;
            }
            // Matched items that carry no group selections, such as properties or audit trail,
            // keep the old instance unchanged, and the new instance is discarded.
            if (!(oldItem is EvaluationExportEvaluationItemBaseModel oldEvaluationItem))
            {
                return oldItem;
            }
            // The cast holds because ItemModelEquals requires identical runtime types.
            UpdateExportEvaluationItem(oldEvaluationItem, (EvaluationExportEvaluationItemBaseModel) newItem);
            return oldItem;
        }

        private static void UpdateExportEvaluationItem(EvaluationExportEvaluationItemBaseModel oldEvaluationItem, EvaluationExportEvaluationItemBaseModel newEvaluationItem)
        {
            foreach (var newSelection in newEvaluationItem.GroupsSelectionInPresentationOrder)
            {
                // Group keys are compared ordinally, so the case must match exactly.
                var oldSelection = oldEvaluationItem.GroupsSelectionInPresentationOrder.FirstOrDefault(s => string.Equals(s.GroupKey, newSelection.GroupKey, StringComparison.Ordinal));
                if (oldSelection != null)
                {
                    // A group that is present in both models keeps its old inclusion flag. Groups
                    // that exist only in the new model keep the new flag.
                    newSelection.IsIncluded = oldSelection.IsIncluded;
                }
            }
            oldEvaluationItem.CopyGroupsSelectionFrom(newEvaluationItem);
        }

        private static bool ItemModelEquals(EvaluationExportBaseModel model1, EvaluationExportBaseModel model2)
        {
            // Singleton items all use Guid.Empty as their ItemId, so in practice they match on
            // type alone.
            return model1.GetType() == model2.GetType() && Equals(model1.ItemId, model2.ItemId);
        }
    }
}
