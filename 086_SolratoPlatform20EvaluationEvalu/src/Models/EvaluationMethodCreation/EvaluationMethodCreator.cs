/*
 * Turns the current evaluation entity into a template model and, on save, reshapes a fresh mapping
 * of it into a reusable evaluation method before handing it to the save manager.
 * EvaluationMethodCreatorSettings carries the user's choices as position-matched sequences of item
 * ids, group ids and custom flags. The static mapper applies these choices in a fixed order. It
 * sets the evaluation-properties group, then removes unselected items and their export entries,
 * then picks the active item, then prepares each kept item by type, and finally gives every item a
 * new id and rewrites the export references to match. Item types other than the five handled ones
 * are rejected with an ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation
{
    public class EvaluationMethodCreator
    {
        private IEvaluationMethodSaveManager EvaluationMethodSaveManager { get; set; }
        private EvaluationEntity EvaluationEntity { get; set; }
        private ReportPointDefinitionsModel ReportPointDefinitionsModel { get; set; }
        /// <summary>
        /// Each read copies the definitions into a new list, so callers get a snapshot of the
        /// membership that later changes to the definitions model do not alter.
        /// </summary>
        public IReadOnlyCollection<ReportPointDefinitionModel> ReportPointDefinitions
        {
            get { return ReportPointDefinitionsModel.ReportPointDefinitions.ToList().AsReadOnly(); }
        }

        public EvaluationMethodCreator(IEvaluationMethodSaveManager evaluationMethodSaveManager,
            EvaluationEntity evaluationEntity, ReportPointDefinitionsModel reportPointDefinitions)
        {
            EvaluationMethodSaveManager = evaluationMethodSaveManager;
            ReportPointDefinitionsModel = reportPointDefinitions;
            EvaluationEntity = evaluationEntity;
        }

        public EvaluationTemplateModel CreateInitialEvaluationTemplateModel()
        {
            var evaluationTemplateModel = EvaluationTemplateMapper.MapToModel(EvaluationEntity);
            return evaluationTemplateModel;
        }

        /// <summary>
        /// Calls the entity mapper again instead of reusing an earlier initial model, then lets the
        /// mapper trim and prepare that result with the given settings.
        /// </summary>
        private EvaluationTemplateModel CreateFinalEvaluationTemplateModel(
            EvaluationMethodCreatorSettings settings)
        {
            var evaluationTemplateModel = CreateInitialEvaluationTemplateModel();
            EvaluationMethodCreatorMapper.PrepareEvaluationMethod(evaluationTemplateModel, settings);
            return evaluationTemplateModel;
        }

        public bool RequestEvaluationMethodLocation()
        {
            return EvaluationMethodSaveManager.RequestEvaluationTemplateLocation();
        }

        /// <summary>
        /// Does not itself ask for a location; EvaluationMethodDialogModel calls
        /// RequestEvaluationMethodLocation first and skips this call when that returns false.
        /// </summary>
        public void SaveEvaluationMethod(EvaluationMethodCreatorSettings settings)
        {
            EvaluationMethodSaveManager.SaveEvaluationMethod(CreateFinalEvaluationTemplateModel(settings));
        }
    }

    /// <summary>
    /// Holds three parallel sequences matched by position: the group id and custom option at index
    /// i belong to the item id at index i. A FirstEvaluationItemId of Guid.Empty means no item is
    /// to be made active.
    /// </summary>
    public class EvaluationMethodCreatorSettings
    {
        public IEnumerable<System.Guid> SelectedEvaluationItemIds { get; private set; }
        private IEnumerable<string> SelectedGroupIds { get; set; }
        public IEnumerable<bool> CustomOptions { get; private set; }
        public System.Guid FirstEvaluationItemId { get; private set; }
        public string EvaluationPropertiesGroupId { get; private set; }

        internal EvaluationMethodCreatorSettings(IEnumerable<System.Guid> selectedEvaluationItemIds,
            IEnumerable<string> selectedGroupIds, IEnumerable<bool> customOptions, System.Guid firstEvaluationItemId,
            string evaluationPropertiesGroupid)
        {
            SelectedEvaluationItemIds = selectedEvaluationItemIds;
            SelectedGroupIds = selectedGroupIds;
            CustomOptions = customOptions;
            FirstEvaluationItemId = firstEvaluationItemId;
            EvaluationPropertiesGroupId = evaluationPropertiesGroupid;
        }

        /// <summary>
        /// Finds the item's position in SelectedEvaluationItemIds and returns the group id at the
        /// same position. For example, with ids [A, B] and group ids ["g1", "g2"], B gives "g2". An
        /// id that is not selected gives null, and each call enumerates the sequences anew.
        /// </summary>
        public string GetSelectedGroupId(System.Guid evaluationItemId)
        {
            var itemIndex = SelectedEvaluationItemIds.ToList().IndexOf(evaluationItemId);
            if (itemIndex >= 0)
                return SelectedGroupIds.ElementAt(itemIndex);
            return null;
        }

        /// <summary>
        /// Uses the same positional lookup as GetSelectedGroupId; an unselected id yields false
        /// because &amp;&amp; short-circuits before CustomOptions is read.
        /// </summary>
        public bool GetCustomOption(System.Guid evaluationItemId)
        {
            var itemIndex = SelectedEvaluationItemIds.ToList().IndexOf(evaluationItemId);
            return itemIndex >= 0 && CustomOptions.ElementAt(itemIndex);
        }
    }

    internal static class EvaluationMethodCreatorMapper
    {
        /// <summary>
        /// Sensorgram and concentration items have no group settings and give an empty sequence;
        /// epitope binning items are handled through their nested sensorgram model.
        /// </summary>
        public static IEnumerable<IGroupTemplateModel> GetDistinctGroupSettings(
            EvaluationItemBaseTemplateModel itemModel)
        {
            if (itemModel is SensorgramTemplateModel) return Enumerable.Empty<IGroupTemplateModel>();
            if (itemModel is KineticsAffinityTemplateModel)
                return KineticsAffinityMethodCreatorMapper.GetDistinctGroupSettings(itemModel as KineticsAffinityTemplateModel);
            if (itemModel is PlotTemplateModel)
                return PlotMethodCreatorMapper.GetDistinctGroupSettings(itemModel as PlotTemplateModel);
            if (itemModel is ConcentrationTemplateModel) return Enumerable.Empty<IGroupTemplateModel>();
            if (itemModel is EpitopeBinningTemplateModel)
                return
                    EpitopeBinningMethodCreatorMapper.GetDistinctGroupSettings(
                        (itemModel as EpitopeBinningTemplateModel).EpitopeBinningTemplateSensorgramModel);

            throw new System.ArgumentException("Model type not supported.", "itemModel");
        }

        /// <summary>
        /// The steps depend on their order. Items are removed before preparation, so only kept
        /// items are prepared. Both the active-item choice and the per-item settings lookups match
        /// on the item ids the settings were built from, which is why identifiers are replaced only
        /// at the end.
        /// </summary>
        public static void PrepareEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel,
            EvaluationMethodCreatorSettings settings)
        {
            EvaluationPropertiesMethodCreatorMapper.PrepareMethod(
                evaluationTemplateModel.VariableEditorModel.ChipSpotEdits, settings.EvaluationPropertiesGroupId);
            RemoveExcludedItems(evaluationTemplateModel, settings);
            SetFirstItemAsActive(evaluationTemplateModel, settings);
            PrepareItemMethods(evaluationTemplateModel, settings);
            CreateNewEvaluationItemIdentifiers(evaluationTemplateModel); // must be done last due to item id
        }

        private static void RemoveExcludedItems(EvaluationTemplateModel evaluationTemplateModel,
            EvaluationMethodCreatorSettings settings)
        {
            // remove evaluationItems
            evaluationTemplateModel.EvaluationItems =
                evaluationTemplateModel.EvaluationItems.Where(
                    c => settings.SelectedEvaluationItemIds.Contains(c.Id)).ToList();

            // remove exportItems
            var exportItems = evaluationTemplateModel.ExportModel.ExportItems.Where(
                    c => c.ItemId == System.Guid.Empty || settings.SelectedEvaluationItemIds.Contains(c.ItemId)).ToList();
            // The filtered copy is made with ToList before Clear, so clearing the list cannot
            // empty the source the lazy filter reads from. Export entries with a Guid.Empty ItemId
            // belong to no evaluation item and are always kept.
            evaluationTemplateModel.ExportModel.ExportItems.Clear();
            evaluationTemplateModel.ExportModel.ExportItems.AddRange(exportItems);
        }

        private static void SetFirstItemAsActive(EvaluationTemplateModel evaluationTemplateModel,
            EvaluationMethodCreatorSettings settings)
        {
            // Guid.Empty means no choice was made, so the active flags keep whatever the mapping
            // produced.
            if (settings.FirstEvaluationItemId != System.Guid.Empty)
                SetActiveItem(evaluationTemplateModel, settings.FirstEvaluationItemId);
        }

        private static void PrepareItemMethods(EvaluationTemplateModel evaluationTemplateModel,
            EvaluationMethodCreatorSettings settings)
        {
            foreach (var itemModel in evaluationTemplateModel.EvaluationItems)
                PrepareItemMethod(itemModel, settings);
        }

        private static void SetActiveItem(EvaluationTemplateModel evaluationTemplateModel,
            System.Guid firstEvaluationItemId)
        {
            // If the chosen item is absent, for instance because it was removed as unselected, the
            // flags are left untouched; otherwise every item is cleared first so exactly one ends
            // up active.
            var firstItem = evaluationTemplateModel.EvaluationItems.FirstOrDefault(e => e.Id == firstEvaluationItemId);
            if (firstItem == null) return;

            foreach (var itemModel in evaluationTemplateModel.EvaluationItems)
                itemModel.IsActive = false;
            firstItem.IsActive = true;
        }

        /// <summary>
        /// Kinetics/affinity and plot items get both the group id and the custom option chosen for
        /// them. Epitope binning items get only the group id, applied to their nested sensorgram
        /// model. Sensorgram and concentration items are left as mapped.
        /// </summary>
        private static void PrepareItemMethod(EvaluationItemBaseTemplateModel itemModel,
            EvaluationMethodCreatorSettings settings)
        {
            if (itemModel is SensorgramTemplateModel) return;
            if (itemModel is KineticsAffinityTemplateModel)
            {
                var kineticsitemModel = itemModel as KineticsAffinityTemplateModel;
                var groupId =
                    settings.GetSelectedGroupId(
                        kineticsitemModel.Id);
                var customOption =
                    settings.GetCustomOption(
                        kineticsitemModel.Id);
                KineticsAffinityMethodCreatorMapper.PrepareMethod(kineticsitemModel, groupId, customOption);
                return;

            }
            if (itemModel is PlotTemplateModel)
            {
                var plotItemModel = itemModel as PlotTemplateModel;
                var groupId =
                    settings.GetSelectedGroupId(
                        plotItemModel.Id);
                var customOption =
                    settings.GetCustomOption(
                        plotItemModel.Id);
                PlotMethodCreatorMapper.PrepareMethod(plotItemModel, groupId, customOption);
                return;
            }
            if (itemModel is ConcentrationTemplateModel) return;
            if (itemModel is EpitopeBinningTemplateModel)
            {
                var epitopeBinningItemModel = itemModel as EpitopeBinningTemplateModel;
                var groupId = settings.GetSelectedGroupId(epitopeBinningItemModel.Id);
                EpitopeBinningMethodCreatorMapper.PrepareMethod(epitopeBinningItemModel.EpitopeBinningTemplateSensorgramModel, groupId);
                return;
            }
            throw new System.ArgumentException("Model type not supported.", "itemModel");
        }

        /// <summary>
        /// Each kept item gets a fresh Guid, and export entries that point at an old id are
        /// redirected through the map, so an entry for item A keeps following A under its new id.
        /// Entries with Guid.Empty or an id not in the map keep their ItemId. Two items sharing one
        /// id would make Dictionary.Add throw.
        /// </summary>
        private static void CreateNewEvaluationItemIdentifiers(EvaluationTemplateModel evaluationTemplateModel)
        {
            var idMap = new Dictionary<System.Guid, System.Guid>();
            foreach (var itemModel in evaluationTemplateModel.EvaluationItems)
            {
                var oldId = itemModel.Id;
                var newId = System.Guid.NewGuid();
                idMap.Add(oldId, newId);
                itemModel.Id = newId;
            }
            foreach (var itemModel in evaluationTemplateModel.ExportModel.ExportItems)
            {
                var oldExportItemId = itemModel.ItemId;
                if (idMap.ContainsKey(oldExportItemId))
                    itemModel.ItemId = idMap[oldExportItemId];
            }
        }
    }
}
