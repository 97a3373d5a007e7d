using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    /// <summary>
    /// Maps the selected settings to the evaluation item and export models
    /// The settings are used to prepare to generate the evaluation item model items
    /// The settings can also be used to prepare export model items but only when the export items are already part of the evaluation items
    /// It is not possible to generate export model items since the type of export cannot be determined from the  evaluation item model items
    /// </summary>
    public static class EvaluationMethodCreatorMapper
    {
        #region Methods

        /// <summary>
        /// Sensorgram and concentration items give no group choices; unknown item types throw.
        /// </summary>
        public static IEnumerable<IGroupTemplateModel> GetDistinctGroupSettings(EvaluationItemBaseTemplateModel itemModel)
        {
            if(itemModel is SensorgramTemplateModel)
            {
                return Enumerable.Empty<IGroupTemplateModel>();
            }
            else if(itemModel is KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
            {
                return KineticsAffinityMethodCreatorMapper.GetDistinctGroupSettings(kineticsAffinityTemplateModel);
            }
            else if(itemModel is PlotTemplateModel plotTemplateModel)
            {
                return PlotMethodCreatorMapper.GetDistinctGroupSettings(plotTemplateModel);
            }
            else if(itemModel is ConcentrationTemplateModel)
            {
                return Enumerable.Empty<IGroupTemplateModel>();
            }
            else if(itemModel is EpitopeBinningTemplateModel epitopeBinningTemplateModel)
            {
                return EpitopeBinningMethodCreatorMapper.GetDistinctGroupSettings(epitopeBinningTemplateModel.EpitopeBinningTemplateSensorgramModel);
            }
            else
            {
                throw new ArgumentException("Model type not supported.", nameof(itemModel));
            }
        }

        /// <summary>
        /// The order matters: the run-properties and variable editor steps run before any item is
        /// removed, the active item is chosen only among kept items, and new ids are made last so
        /// the settings, which hold the old ids, can still find each item.
        /// </summary>
        public static void PrepareEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel, EvaluationMethodCreatorSettings settings)
        {
            // Prepare the RunPropertiesEditor evaluation item because it contains the sensorgram types which are needed by other evaluation items
            EvaluationPropertiesMethodCreatorMapper.PrepareMethod(evaluationTemplateModel.VariableEditorModel.ChipSpotEdits,
                                                                  settings.EvaluationPropertiesGroupId);

            // Prepare the VariableEditor evaluation item because it is a special component as it is a singleton and it contains variables which can be used by items
            VariableEditorMethodCreatorMapper.PrepareMethod(evaluationTemplateModel.VariableEditorModel, settings.UseCustomDefinedColumns);

            // Remove item models which are not in the settings
            RemoveExcludedItems(evaluationTemplateModel, settings);

            // Set the active evaluation item model
            SetFirstItemAsActive(evaluationTemplateModel, settings);

            // Prepare the item settings described in the settings
            PrepareItemMethods(evaluationTemplateModel, settings);

            // Create new ids for the evaluation item models and update the export items referring to them
            CreateNewEvaluationItemIdentifiers(evaluationTemplateModel);
        }

        /// <summary>
        /// Both lists are filtered by the selected ids; an empty selection removes every evaluation
        /// item and every export item that has an item id.
        /// </summary>
        private static void RemoveExcludedItems(EvaluationTemplateModel evaluationTemplateModel, EvaluationMethodCreatorSettings settings)
        {
            // Remove evaluation item models which are not in the settings
            evaluationTemplateModel.EvaluationItems = evaluationTemplateModel.EvaluationItems.Where(c => settings.SelectedEvaluationItemIds.Contains(c.Id)).ToList();

            // Remove export item models for the evaluation item models which have been removed
            // Export items without an evaluation item id exist outside an evaluation item context and are kept
            var exportItems = evaluationTemplateModel.ExportModel.ExportItems.Where(c => c.ItemId == Guid.Empty || settings.SelectedEvaluationItemIds.Contains(c.ItemId)).ToList();
            // The filtered list is built first and then copied back, so the export list is not
            // changed while it is being read.
            evaluationTemplateModel.ExportModel.ExportItems.Clear();
            evaluationTemplateModel.ExportModel.ExportItems.AddRange(exportItems);
        }

        /// <summary>
        /// An empty id leaves the active flags exactly as they were mapped.
        /// </summary>
        private static void SetFirstItemAsActive(EvaluationTemplateModel evaluationTemplateModel, EvaluationMethodCreatorSettings settings)
        {
            if (settings.FirstEvaluationItemId != Guid.Empty)
            {
                SetActiveItem(evaluationTemplateModel, settings.FirstEvaluationItemId);
            }
        }

        private static void PrepareItemMethods(EvaluationTemplateModel evaluationTemplateModel, EvaluationMethodCreatorSettings settings)
        {
            // The variable editor evaluation item has already been prepared
            foreach (EvaluationItemBaseTemplateModel itemModel in evaluationTemplateModel.EvaluationItems)
            {
                PrepareItemMethod(itemModel, settings);
            }
        }

        /// <summary>
        /// An id that is not among the remaining items changes nothing; otherwise exactly one item
        /// ends up active.
        /// </summary>
        private static void SetActiveItem(EvaluationTemplateModel evaluationTemplateModel, Guid firstEvaluationItemId)
        {
            var firstEvaluationItemModel = evaluationTemplateModel.EvaluationItems.FirstOrDefault(e => e.Id == firstEvaluationItemId);
            if (firstEvaluationItemModel == null)
            {
                return;
            }

            foreach (var evaluationItem in evaluationTemplateModel.EvaluationItems)
            {
                evaluationItem.IsActive = false;
            }

            firstEvaluationItemModel.IsActive = true;
        }

        /// <summary>
        /// Sensorgram and concentration items are kept as they are; any other unknown item type
        /// throws.
        /// </summary>
        private static void PrepareItemMethod(EvaluationItemBaseTemplateModel itemModel, EvaluationMethodCreatorSettings settings)
        {
            if (itemModel is SensorgramTemplateModel)
            {
                return;
            }
            else if (itemModel is KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
            {
                // Group and option are looked up by the item's old id, so this has to run before
                // new ids are assigned.
                var groupId = settings.GetSelectedGroupId(kineticsAffinityTemplateModel.Id);
                var customOption = settings.GetCustomOption(kineticsAffinityTemplateModel.Id);
                KineticsAffinityMethodCreatorMapper.PrepareMethod(kineticsAffinityTemplateModel, groupId, customOption);
            }
            else if (itemModel is PlotTemplateModel plotTemplateModel)
            {
                var groupId = settings.GetSelectedGroupId(plotTemplateModel.Id);
                var customOption = settings.GetCustomOption(plotTemplateModel.Id);
                PlotMethodCreatorMapper.PrepareMethod(plotTemplateModel, groupId, customOption);
            }
            else if (itemModel is ConcentrationTemplateModel)
            {
                return;
            }
            else if (itemModel is EpitopeBinningTemplateModel epitopeBinningTemplateModel)
            {
                var groupId = settings.GetSelectedGroupId(epitopeBinningTemplateModel.Id);
                EpitopeBinningMethodCreatorMapper.PrepareMethod(epitopeBinningTemplateModel.EpitopeBinningTemplateSensorgramModel, groupId);
            }
            else
            {
                throw new ArgumentException("Model type not supported.", nameof(itemModel));
            }
        }

        /// <summary>
        /// The old-to-new id map keeps export items pointing at their evaluation item; export items
        /// with an empty or unknown item id keep that id. A duplicate item id would throw on Add.
        /// </summary>
        private static void CreateNewEvaluationItemIdentifiers(EvaluationTemplateModel evaluationTemplateModel)
        {
            var itemIdMap = new Dictionary<Guid, Guid>();
            foreach (var itemModel in evaluationTemplateModel.EvaluationItems)
            {
                var originalId = itemModel.Id;
                var newId = Guid.NewGuid();
                itemIdMap.Add(originalId, newId);
                itemModel.Id = newId;
            }

            foreach (var exportModel in evaluationTemplateModel.ExportModel.ExportItems)
            {
                var originalId = exportModel.ItemId;
                if (itemIdMap.TryGetValue(originalId, out Guid newId))
                {
                    exportModel.ItemId = newId;
                }
            }
        }

        #endregion
    }
}
