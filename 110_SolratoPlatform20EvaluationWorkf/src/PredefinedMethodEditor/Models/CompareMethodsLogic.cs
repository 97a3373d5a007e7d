using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models
{
    /// <summary>
    /// Methods used in compare predefined methods e.g. for adding an items etc.
    /// </summary>
    public static class CompareMethodsLogic
    {
        /// <summary>
        /// Shows dialog informing user of the item selected is not allowed to be moved.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="moveItem">Eval-item being checked</param>
        /// <returns>If the item is allowed to be moved.</returns>
        public static bool ValidItemToMove(IDialogService dialogService, MethodItemType moveItem)
        {
            // These item types belong to the method structure rather than being eval-items, so
            // they are excluded from every move. The same list is repeated in ValidAdd,
            // ValidDelete and ValidReplace, so all four checks must be kept in step.
            if ((moveItem == MethodItemType.Properties) || (moveItem == MethodItemType.ReportPoint) || (moveItem == MethodItemType.VariableEditor) || (moveItem == MethodItemType.SolventCorrection) || (moveItem == MethodItemType.Marker) || (moveItem == MethodItemType.Sensorgram) || (moveItem == MethodItemType.Concentration) || (moveItem == MethodItemType.EpitopeBinning))
            {
                ShowMessage("Only eval-items can be moved", dialogService, DialogImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows dialog informing user of the move is not allowed.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="direction">Which direction is the eval-item being moved.</param>
        /// <param name="index">Index of the eval-item.</param>
        /// <param name="flatTreeItem">FlattendTreeItem which is currently used</param>
        /// <returns>If the move is allowed.</returns>
        public static bool ValidMove(IDialogService dialogService, string direction, int index, FlattendTreeItem flatTreeItem)
        {
            // With fewer than two eval-items there is nothing to swap with. This check runs before
            // the direction checks.
            if (flatTreeItem.EvaluationTemplateModel.EvaluationItems.Count() < 2)
            {
                ShowMessage("Cant move item. The item is the only eval-item in the method", dialogService, DialogImage.Warning);
                return false;
            }

            // The direction is matched as an exact, case-sensitive string. Any value other than
            // "Up" or "Down" passes both direction checks.
            if (direction.Equals("Up") && (index < 1))
            {
                ShowMessage("Cant move item up. Item is already highest placed eval-item", dialogService, DialogImage.Warning);
                return false;
            }

            if (direction.Equals("Down") && (index >= (flatTreeItem.EvaluationTemplateModel.EvaluationItems.Count() - 1)))
            {
                ShowMessage("Cant move item down. Item is already lowest placed eval-item", dialogService, DialogImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does the moving of an eval-item up and down
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="flattendTree">List of FlattendTreeItems which are currently used</param>
        /// <param name="selectedFlattendTreeItemPreview">Item being moved on left side</param>
        /// <param name="comparePreviewViewModel">Which side is sending this eval-item</param>
        /// <returns>If changing the item was possible.</returns>
        public static bool DoMoveItemUp(IDialogService dialogService, List<FlattendTreeItem> flattendTree, FlattendTreeItem selectedFlattendTreeItemPreview, EvaluationMethodPreviewViewModel comparePreviewViewModel)
        {
            // If nothing is selected, this returns false quietly, with no dialog. The move-down
            // path uses First instead, which throws in that case.
            EvaluationMethodItemViewModel selected = comparePreviewViewModel.MethodItems.FirstOrDefault(i => i.IsSelected);

            if (selected == null)
            {
                return false;
            }

            FlattendTreeItem flatTreeItem = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreview.DisplayName));

            if (!ValidItemToMove(dialogService, selected.MethodItemType))
            {
                return false;
            }

            // ToList takes a snapshot, so the index lookup and ElementAt below refer to the
            // original objects while EvaluationItems is reassigned.
            List<Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel> items = flatTreeItem.EvaluationTemplateModel.EvaluationItems.ToList();
            // Items are matched by Name, so names are expected to be unique within a method. First
            // throws if the selected name is absent from the template.
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel selectedItem = items.First(i => i.Name.Equals(selected.Name));

            int itemIndex = items.IndexOf(selectedItem);

            // ValidMove rejects a move from index 0, so the itemIndex - 1 used below is never
            // negative.
            if (!ValidMove(dialogService, "Up", itemIndex, flatTreeItem))
            {
                return false;
            }

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToMoveUp = items.ElementAt(itemIndex);
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToMoveDown = items.ElementAt(itemIndex - 1);

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel selectedPlaceholder = new Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel();
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel neighbourPlaceholder = new Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel();

            selectedPlaceholder.Name = "tmp1";
            neighbourPlaceholder.Name = "tmp2";

            // EvaluationItems is reassigned through chained Select calls, which run lazily and are
            // re-evaluated each time the sequence is read. The swap therefore goes through
            // placeholders: the two originals are first replaced by selectedPlaceholder and
            // neighbourPlaceholder, then the placeholders are matched by their names "tmp1" and
            // "tmp2" and swapped back in. Mapping the originals straight onto each other would let
            // the second Select undo the first.
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x == items.ElementAt(itemIndex) ? selectedPlaceholder : x);
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x == items.ElementAt(itemIndex - 1) ? neighbourPlaceholder : x);

            // selectedPlaceholder ("tmp1") now sits where the selected item was and receives the
            // item above it. neighbourPlaceholder ("tmp2") sits one place higher and receives the
            // selected item. Example: with [A, B, C] and B selected (index 1), the result is
            // [B, A, C].
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x.Name == "tmp1" ? itemToMoveDown : x);
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x.Name == "tmp2" ? itemToMoveUp : x);

            // Export items are offset by two from the eval items, so eval index i maps to export
            // index i + 2. Example: the eval item at index 1 maps to export index 3, and its
            // neighbour above maps to export index 2. This offset must stay in step with the
            // export model's layout, or the wrong export entries get swapped.
            int exportItemIndex = itemIndex + 2;
            SpreadsheetExportBusiness.Models.Template.EvaluationExportBaseTemplateModel tmpUp = flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex];
            SpreadsheetExportBusiness.Models.Template.EvaluationExportBaseTemplateModel tmpDown = flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex - 1];

            // The two slots are cleared before they are refilled. Both originals were captured in
            // tmpUp and tmpDown beforehand, so nothing is lost between the writes.
            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex] = null;
            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex - 1] = null;

            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex] = tmpDown;
            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex - 1] = tmpUp;

            // Called after both the item list and the export list have been reordered, so the name
            // is refreshed from the final state.
            flatTreeItem.CleanUpdateName();

            return true;
        }

        /// <summary>
        /// Does the moving of an eval-item up and down
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="flattendTree">List of FlattendTreeItems which are currently used</param>
        /// <param name="selectedFlattendTreeItemPreview">Item being moved on left side</param>
        /// <param name="comparePreviewViewModel">Which side is sending this eval-item</param>
        /// <returns>If changing the item was possible.</returns>
        public static bool DoMoveItemDown(IDialogService dialogService, List<FlattendTreeItem> flattendTree, FlattendTreeItem selectedFlattendTreeItemPreview, EvaluationMethodPreviewViewModel comparePreviewViewModel)
        {
            EvaluationMethodItemViewModel selected = comparePreviewViewModel.MethodItems.First(i => i.IsSelected);

            FlattendTreeItem flatTreeItem = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreview.DisplayName));

            if (!ValidItemToMove(dialogService, selected.MethodItemType))
            {
                return false;
            }

            List<Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel> items = flatTreeItem.EvaluationTemplateModel.EvaluationItems.ToList();
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel selectedItem = items.First(i => i.Name.Equals(selected.Name));

            int itemIndex = items.IndexOf(selectedItem);

            // ValidMove rejects the last index, so itemIndex + 1 stays in range.
            if (!ValidMove(dialogService, "Down", itemIndex, flatTreeItem))
            {
                return false;
            }

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToMoveDown = items.ElementAt(itemIndex);
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToMoveUp = items.ElementAt(itemIndex + 1);

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel selectedPlaceholder = new Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel();
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel neighbourPlaceholder = new Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel();

            selectedPlaceholder.Name = "tmp1";
            neighbourPlaceholder.Name = "tmp2";

            // This mirrors the move-up swap with the neighbour below. Example: with [A, B, C] and
            // B selected (index 1), the result is [A, C, B].
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x == items.ElementAt(itemIndex) ? selectedPlaceholder : x);
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x == items.ElementAt(itemIndex + 1) ? neighbourPlaceholder : x);

            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x.Name == "tmp1" ? itemToMoveUp : x);
            flatTreeItem.EvaluationTemplateModel.EvaluationItems = flatTreeItem.EvaluationTemplateModel.EvaluationItems.Select(x => x.Name == "tmp2" ? itemToMoveDown : x);

            // Uses the same offset of two between eval and export indexes. The selected item maps
            // to export index itemIndex + 2, and the item below it maps to itemIndex + 3.
            int exportItemIndex = itemIndex + 2;
            SpreadsheetExportBusiness.Models.Template.EvaluationExportBaseTemplateModel tmpDown = flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex];
            SpreadsheetExportBusiness.Models.Template.EvaluationExportBaseTemplateModel tmpUp = flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex + 1];

            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex] = null;
            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex + 1] = null;

            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex] = tmpUp;
            flatTreeItem.EvaluationTemplateModel.ExportModel.ExportItems[exportItemIndex + 1] = tmpDown;

            flatTreeItem.CleanUpdateName();

            return true;
        }

        /// <summary>
        /// Shows dialog informing user of the add is not allowed.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="addFrom">Eval-item being checked</param>
        /// <param name="selectedFlattendTreeItemPreview1">Eval-item being added from</param>
        /// <param name="selectedFlattendTreeItemPreview2">Eval-item being added to</param>
        /// <returns>If the add is allowed.</returns>
        public static bool ValidAdd(IDialogService dialogService, MethodItemType addFrom, FlattendTreeItem selectedFlattendTreeItemPreview1, FlattendTreeItem selectedFlattendTreeItemPreview2)
        {
            // Methods are identified by DisplayName throughout this class, so two methods with the
            // same display name are treated as one.
            if (selectedFlattendTreeItemPreview1.DisplayName == selectedFlattendTreeItemPreview2.DisplayName)
            {
                ShowMessage("Adding to the same method is not supported", dialogService, DialogImage.Warning);
                return false;
            }

            if ((addFrom == MethodItemType.Properties) || (addFrom == MethodItemType.ReportPoint) || (addFrom == MethodItemType.VariableEditor) || (addFrom == MethodItemType.SolventCorrection) || (addFrom == MethodItemType.Marker) || (addFrom == MethodItemType.Sensorgram) || (addFrom == MethodItemType.Concentration) || (addFrom == MethodItemType.EpitopeBinning))
            {
                ShowMessage("Only eval-items can be added", dialogService, DialogImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does the adding of the eval-item to the right method
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="flattendTree">FlattendTree</param>
        /// <param name="comparePreviewViewModelFrom">Which side is sending this item.</param>
        /// <param name="selectedFlattendTreeItemPreviewFrom">Method the eval-item should come from.</param>
        /// <param name="selectedFlattendTreeItemPreviewTo">Method the eval-item should move to.</param>
        /// <returns>If changing the item was possible.</returns>
        public static bool DoAddItem(IDialogService dialogService, List<FlattendTreeItem> flattendTree, EvaluationMethodPreviewViewModel comparePreviewViewModelFrom, FlattendTreeItem selectedFlattendTreeItemPreviewFrom, FlattendTreeItem selectedFlattendTreeItemPreviewTo)
        {
            EvaluationMethodItemViewModel selectedFrom = comparePreviewViewModelFrom.MethodItems.First(i => i.IsSelected);

            if (!ValidAdd(dialogService, selectedFrom.MethodItemType, selectedFlattendTreeItemPreviewFrom, selectedFlattendTreeItemPreviewTo))
            {
                return false;
            }

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToAdd = selectedFlattendTreeItemPreviewFrom.EvaluationTemplateModel.EvaluationItems.First(i => i.Name.Equals(selectedFrom.Name));

            FlattendTreeItem selectedMethod = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreviewTo.DisplayName));
            FlattendTreeItem exportMethod = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreviewFrom.DisplayName));

            // Id is checked before Name, so a true duplicate gets its own message. An item that
            // only shares a name with an existing item is rejected by the next check.
            if (selectedMethod.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(x => x.Id == itemToAdd.Id) != null)
            {
                ShowMessage("An identical eval-item \"" + selectedFrom.Name + "\" already exist in right method.", dialogService, DialogImage.Warning);
                return false;
            }

            if (selectedMethod.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(x => x.Name == selectedFrom.Name) != null)
            {
                ShowMessage("An eval-item with the name \"" + selectedFrom.Name + "\" already exists in the right method.", dialogService, DialogImage.Warning);
                return false;
            }

            // IsActive is cleared on the clone only, so the copy is added inactive and the source
            // item in the left method keeps its state.
            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel addedItem = EvaluationItemComparer.CloneEvaluationItemMethod(itemToAdd);
            addedItem.IsActive = false;

            // A clone is appended rather than the source object, so the two methods do not share
            // one item instance. The export entry added on the next line is not cloned.
            selectedMethod.EvaluationTemplateModel.EvaluationItems = selectedMethod.EvaluationTemplateModel.EvaluationItems.Append(addedItem);
            // The export entry is found by ItemId in the source method, and it is appended at the
            // end, matching the eval item's position at the end of the list.
            selectedMethod.EvaluationTemplateModel.ExportModel.ExportItems.Add(exportMethod.EvaluationTemplateModel.ExportModel.ExportItems.First(i => i.ItemId.Equals(selectedFrom.ItemId)));
            selectedMethod.CleanUpdateName();

            return true;
        }

        /// <summary>
        /// Shows dialog informing user of the delete is not allowed.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="deleteItem">Eval-item being checked.</param>
        /// <param name="selectedMethod">Method which the eval-item should be deleted from.</param>
        /// <returns>If the delete is allowed.</returns>
        public static bool ValidDelete(IDialogService dialogService, MethodItemType deleteItem, FlattendTreeItem selectedMethod)
        {
            // This count check comes first, so a method with a single item reports this message
            // whatever the item's type.
            if (selectedMethod.EvaluationTemplateModel.EvaluationItems.Count() < 2)
            {
                ShowMessage("All eval-items can't be deleted", dialogService, DialogImage.Warning);
                return false;
            }

            if ((deleteItem == MethodItemType.Properties) || (deleteItem == MethodItemType.ReportPoint) || (deleteItem == MethodItemType.VariableEditor) || (deleteItem == MethodItemType.SolventCorrection) || (deleteItem == MethodItemType.Marker) || (deleteItem == MethodItemType.Sensorgram) || (deleteItem == MethodItemType.Concentration) || (deleteItem == MethodItemType.EpitopeBinning))
            {
                ShowMessage("Only eval-items can be deleted", dialogService, DialogImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does the deleting of the eval-item to the right method
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="flattendTree">FlattendTree</param>
        /// <param name="comparePreviewViewModel1">Which side is sending this eval-item.</param>
        /// <param name="selectedFlattendTreeItemPreview1">Method which the eval-item should be deleted from.</param>
        /// <param name="itemName">Name of the item to be deleted</param>
        /// <returns>If changing the item was possible.</returns>
        public static bool DoDeleteItem(IDialogService dialogService, List<FlattendTreeItem> flattendTree, EvaluationMethodPreviewViewModel comparePreviewViewModel1, FlattendTreeItem selectedFlattendTreeItemPreview1, string itemName)
        {
            EvaluationMethodItemViewModel selected = comparePreviewViewModel1.MethodItems.First(i => i.IsSelected);

            // A non-empty itemName takes priority over the selection. DoReplaceItem uses this to
            // delete the matching item on the other side. The First call above it still requires
            // some item to be selected.
            if (!string.IsNullOrEmpty(itemName))
            {
                selected = comparePreviewViewModel1.MethodItems.First(i => i.Name.Equals(itemName));
            }

            FlattendTreeItem selectedMethod = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreview1.DisplayName));

            if (!ValidDelete(dialogService, selected.MethodItemType, selectedMethod))
            {
                return false;
            }

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToDelete = selectedFlattendTreeItemPreview1.EvaluationTemplateModel.EvaluationItems.First(i => i.Name.Equals(selected.Name));
            // Removes by name, so every item carrying that name is removed.
            selectedMethod.EvaluationTemplateModel.EvaluationItems = selectedMethod.EvaluationTemplateModel.EvaluationItems.Where(x => !x.Name.Equals(itemToDelete.Name));

            // The export entry is matched by the view model's ItemId, not by the template item.
            // First throws if no export entry has that ItemId.
            selectedMethod.EvaluationTemplateModel.ExportModel.ExportItems.Remove(selectedMethod.EvaluationTemplateModel.ExportModel.ExportItems.First(i => i.ItemId.Equals(selected.ItemId)));

            selectedMethod.CleanUpdateName();

            // If the removed item was the active one, another item is made active so the method is
            // not left without one.
            if (itemToDelete.IsActive)
            {
                selectedFlattendTreeItemPreview1.EvaluationTemplateModel.EvaluationItems.First().IsActive = true;
            }

            return true;
        }

        /// <summary>
        /// Shows dialog informing user of the replace is not allowed.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="selectedLeft">Eval-item being checked.</param>
        /// <param name="selectedFlattendTreeItemPreview1">Eval-item placed on right.</param>
        /// <param name="selectedFlattendTreeItemPreview2">Eval-item placed on left.</param>
        /// <param name="flatTreeItem">FlattendTreeItem.</param>
        /// <returns>If the replace is allowed.</returns>
        public static bool ValidReplace(IDialogService dialogService, MethodItemType selectedLeft, FlattendTreeItem selectedFlattendTreeItemPreview1, FlattendTreeItem selectedFlattendTreeItemPreview2, FlattendTreeItem flatTreeItem)
        {
            if (flatTreeItem.EvaluationTemplateModel.EvaluationItems.Count() < 2)
            {
                ShowMessage("Replacing is not allowed when there is only one item on the right side", dialogService, DialogImage.Warning);
                return false;
            }

            if (selectedFlattendTreeItemPreview1.DisplayName == selectedFlattendTreeItemPreview2.DisplayName)
            {
                ShowMessage("Replacing within the same method is not supported", dialogService, DialogImage.Warning);
                return false;
            }

            if ((selectedLeft == MethodItemType.Properties) || (selectedLeft == MethodItemType.ReportPoint) || (selectedLeft == MethodItemType.VariableEditor) || (selectedLeft == MethodItemType.SolventCorrection) || (selectedLeft == MethodItemType.Marker) || (selectedLeft == MethodItemType.Sensorgram) || (selectedLeft == MethodItemType.Concentration) || (selectedLeft == MethodItemType.EpitopeBinning))
            {
                ShowMessage("Only eval-items can be used to replace", dialogService, DialogImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Secure the replace from being done by accident.
        /// </summary>
        /// <param name="message">String containing the message to the which should be added.</param>
        /// <param name="dialogService">Logic to interact wiith the UI.</param>
        /// <returns>If the secure was accepted.</returns>
        public static bool SecureReplace(string message, IDialogService dialogService)
        {
            // Cancel is the second button. Any response other than Yes, including closing the
            // dialog, counts as declining.
            DialogCommandButtonViewModel[] options = new[] { new DialogCommandButtonViewModel("Yes", DialogResponse.Yes, false, true), new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false) };

            if (dialogService.ShowMessageBox(message, options, DialogImage.Question) == DialogResponse.Yes)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces the eval-item on right method with the eval-item on left.
        /// </summary>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="flattendTree">Flattendtree.</param>
        /// <param name="comparePreviewViewModel1">Which view the eval-item is on left</param>
        /// <param name="comparePreviewViewModel2">Which view the eval-item is on right</param>
        /// <param name="selectedFlattendTreeItemPreview1">Eval-item on right.</param>
        /// <param name="selectedFlattendTreeItemPreview2">Eval-item on left.</param>
        /// <returns>If the replace was a success.</returns>
        public static bool DoReplaceItem(IDialogService dialogService, List<FlattendTreeItem> flattendTree, EvaluationMethodPreviewViewModel comparePreviewViewModel1, EvaluationMethodPreviewViewModel comparePreviewViewModel2, FlattendTreeItem selectedFlattendTreeItemPreview1, FlattendTreeItem selectedFlattendTreeItemPreview2)
        {
            EvaluationMethodItemViewModel selectedLeft = comparePreviewViewModel1.MethodItems.First(i => i.IsSelected);
            // The right-hand counterpart is found by the same name as the left selection. First
            // throws if the right side has no item with that name.
            EvaluationMethodItemViewModel selectedRight = comparePreviewViewModel2.MethodItems.First(i => i.Name.Equals(selectedLeft.Name));
            FlattendTreeItem selectedMethod = flattendTree.First(i => i.DisplayName.Equals(selectedFlattendTreeItemPreview2.DisplayName));

            if (!ValidReplace(dialogService, selectedLeft.MethodItemType, selectedFlattendTreeItemPreview2, selectedFlattendTreeItemPreview1, selectedMethod))
            {
                return false;
            }

            // Confirmation is asked only after the structural checks pass, so the user is never
            // prompted for a replace that would be rejected.
            if (!SecureReplace("Are you sure you want to change \"" + selectedLeft.Name + "\" ?", dialogService))
            {
                return false;
            }

            Evaluation.EvaluationManagement.Item.EvaluationItemBaseTemplateModel itemToCopy = selectedFlattendTreeItemPreview1.EvaluationTemplateModel.EvaluationItems.First(i => i.Name.Equals(selectedLeft.Name));

            // Identical Ids mean the item is already present, so a replace would change nothing.
            if (selectedMethod.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(x => x.Id == itemToCopy.Id) != null)
            {
                ShowMessage("An identical item \"" + selectedLeft.Name + "\" already exist in right method.", dialogService, DialogImage.Warning);
                return false;
            }

            // A replace requires an item of the same name on the right to remove. Renaming is the
            // way to pair items whose names differ.
            if (selectedMethod.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(x => x.Name == itemToCopy.Name) == null)
            {
                ShowMessage("There is no \"" + selectedLeft.Name + "\" to replace in the right method. If there is a typo in a name you can rename the items in the overview.", dialogService, DialogImage.Warning);
                return false;
            }

            // Delete runs before add so that DoAddItem's name check does not reject the incoming
            // item. Add runs only if the delete succeeded.
            if (DoDeleteItem(dialogService, flattendTree, comparePreviewViewModel2, selectedFlattendTreeItemPreview2, selectedRight.Name))
            {
                if (DoAddItem(dialogService, flattendTree, comparePreviewViewModel1, selectedFlattendTreeItemPreview1, selectedFlattendTreeItemPreview2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prompt user error message.
        /// </summary>
        /// <param name="message">String containing the message to the which should be added.</param>
        /// <param name="dialogService">Logic to interact with the UI.</param>
        /// <param name="image">Dialog image to show in the warning</param>
        public static void ShowMessage(string message, IDialogService dialogService, DialogImage image)
        {
            // There is a single Close button, so the response is ignored.
            var options = new[] { new DialogCommandButtonViewModel("Close", DialogResponse.Close, false, true) };
            dialogService.ShowMessageBox(message, options, image);
        }

        /// <summary>
        /// Format license mapping as string.
        /// </summary>
        /// <param name="model">model.</param>
        /// <returns>License mapping as a string</returns>
        public static string LicenseMappingAsString(PredefinedMethodEditorModel model)
        {
            // This message is returned only when no mapping has been loaded at all. A loaded but
            // empty mapping returns null, because the loop never assigns the string.
            if (model.LicenseMappingFileContent == null)
            {
                return "No license mapping opened.";
            }

            string licenseMappingString = null;

            foreach (var item in model.LicenseMappingFileContent)
            {
                // The separator is added before every entry except the first, so the output has no
                // trailing line break.
                if (licenseMappingString != null)
                {
                    licenseMappingString += "\r\n";
                }

                // Each line is the file path, a tab, then the licences joined by commas. Example:
                // two entries give "a.xml\tL1,L2\r\nb.xml\tL3".
                licenseMappingString += item.FilePath + "\t" + string.Join(",", item.Licenses);
            }

            return licenseMappingString;
        }
    }
}
