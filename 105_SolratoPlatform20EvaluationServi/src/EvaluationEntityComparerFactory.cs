/*
 * Before two evaluation entity trees are compared, the original tree is changed in place so that
 * entries it lacks or shapes it differs in are taken from the current tree.
 * UpdateOriginalAndCreateComparer first runs UpdateOriginal, but only when the original root and
 * its EvaluationEntity exist. UpdateOriginal pairs child items of each kind by Id and sends each
 * pair to a helper: remove ranges, series machine-learning values, axis alignments, sort order and
 * export items. The comparer is built only after these changes, so the deep comparison sees the
 * patched original. The two roots and both flags are captured once in readonly fields and shared
 * by all steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using DeepEqual.Syntax;

namespace Solrato.Platform20.Evaluation.Services
{
    /// <summary>
    /// Holds references to both trees rather than copies, so the original passed to the constructor
    /// is the object the update step changes.
    /// </summary>
    internal sealed class EvaluationEntityComparerFactory
    {
        #region Properties

        private readonly EvaluationEntityRoot _currentEvaluationEntityRoot;
        private readonly EvaluationEntityRoot _originalEvaluationEntityRoot;
        /// <summary>
        /// When true, the epitope binning sort-order step may drop a channel entry from the
        /// original.
        /// </summary>
        private readonly bool _isSingleChannel;
        /// <summary>
        /// When true, the comparer also skips the PDF, PowerPoint and evaluation export sections of
        /// EvaluationEntity.
        /// </summary>
        private readonly bool _isIgnoreReportExportSettings;

        #endregion

        #region Constructor

        public EvaluationEntityComparerFactory(EvaluationEntityRoot currentEvaluationEntityRoot, EvaluationEntityRoot originalEvaluationEntityRoot, bool isSingleChannel, bool isIgnoreReportExportSettings)
        {
            _currentEvaluationEntityRoot = currentEvaluationEntityRoot;
            _originalEvaluationEntityRoot = originalEvaluationEntityRoot;
            _isSingleChannel = isSingleChannel;
            _isIgnoreReportExportSettings = isIgnoreReportExportSettings;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The original is changed first and compared afterwards, so a repeated call works on an
        /// already patched original. The current root is dereferenced without a null check during
        /// the update step.
        /// </summary>
        public EvaluationEntityComparer UpdateOriginalAndCreateComparer()
        {
            // Without an original EvaluationEntity there is nothing to patch, and the comparer is
            // built against the original as given.
            if (_originalEvaluationEntityRoot?.EvaluationEntity != null)
            {
                UpdateOriginal();
            }

            // These ignored properties are not compared in any ItemEntityBase, machine-learning
            // settings or fit settings entity found in the trees.
            var comparator = _currentEvaluationEntityRoot.WithDeepEqual(_originalEvaluationEntityRoot)
                .IgnoreProperty((ItemEntityBase e) => e.IsGxPPublishedProcedure)
                .IgnoreProperty((ItemEntityBase e) => e.IsActive)
                .IgnoreProperty((MachineLearningSettingsEntity e) => e.PredictionModelId)
                .IgnoreProperty((MachineLearningSettingsEntity e) => e.PredictionModelName)
                .IgnoreProperty((MachineLearningSettingsEntity e) => e.TrainAllowed)
                .IgnoreProperty((FitSettingsEntity e) => e.ReportParameters);

            // IgnoreProperty returns a new builder, so the result has to be assigned back to
            // comparator for the extra rules to apply.
            if (_isIgnoreReportExportSettings)
            {
                comparator = comparator.IgnoreProperty((EvaluationEntity e) => e.PortableDocumentFormatExport)
                    .IgnoreProperty((EvaluationEntity e) => e.PowerPointExport)
                    .IgnoreProperty((EvaluationEntity e) => e.EvaluationExport);
            }

            return new EvaluationEntityComparer(comparator);
        }

        #endregion

        #region Not Public Methods

        private void UpdateOriginal()
        {
            // All helpers get the same two child sequences. Each helper uses OfType to pick only
            // the kind it handles, so the order of these calls does not change any result.
            UpdateOriginalSensorgram(_currentEvaluationEntityRoot.EvaluationEntity.Children, _originalEvaluationEntityRoot.EvaluationEntity.Children);
            UpdateOriginalKineticsAffinity(_currentEvaluationEntityRoot.EvaluationEntity.Children, _originalEvaluationEntityRoot.EvaluationEntity.Children);
            UpdateOriginalPlot(_currentEvaluationEntityRoot.EvaluationEntity.Children, _originalEvaluationEntityRoot.EvaluationEntity.Children);
            UpdateOriginalEpitopeBinning(_currentEvaluationEntityRoot.EvaluationEntity.Children, _originalEvaluationEntityRoot.EvaluationEntity.Children, _isSingleChannel);
            // This call reads EvaluationExport on both trees without a null check, while the child
            // helpers above only touch Children.
            UpdateOriginalExport(_currentEvaluationEntityRoot.EvaluationEntity.EvaluationExport.ExportItems, _originalEvaluationEntityRoot.EvaluationEntity.EvaluationExport.ExportItems);
        }

        /// <summary>
        /// Current sensorgrams are indexed by Id, and ToDictionary throws if two have the same Id.
        /// Originals with no current match are left unchanged.
        /// </summary>
        private static void UpdateOriginalSensorgram(IEnumerable<ItemEntityBase> currentChildren, IEnumerable<ItemEntityBase> originalChildren)
        {
            var currentSensorgrams = currentChildren
                .OfType<SensorgramEntity>()
                .ToDictionary(e => e.Id, e => e);

            // ToArray copies the matching originals into an array before the loop runs.
            foreach (var item in originalChildren.OfType<SensorgramEntity>().ToArray())
            {
                if (currentSensorgrams.TryGetValue(item.Id, out var currentItem))
                {
                    UpdateRemoveRangesCurveSetEntity(item.RemoveRangesCurveSetEntity, currentItem.RemoveRangesCurveSetEntity);
                }
            }
        }

        /// <summary>
        /// Kinetics items are matched by Id in the same way. A match patches both the remove ranges
        /// and the per-series machine-learning values.
        /// </summary>
        private static void UpdateOriginalKineticsAffinity(IEnumerable<ItemEntityBase> currentChildren, IEnumerable<ItemEntityBase> originalChildren)
        {
            var currentKineticsAffinity = currentChildren
                .OfType<KineticsEntity>()
                .ToDictionary(e => e.Id, e => e);

            foreach (var item in originalChildren.OfType<KineticsEntity>().ToArray())
            {
                if (currentKineticsAffinity.TryGetValue(item.Id, out var currentItem))
                {
                    UpdateRemoveRangesCurveSetEntity(item.RemoveRangesCurveSetEntity, currentItem.RemoveRangesCurveSetEntity);
                    UpdateOriginalKineticsAffinitySeries(item.SeriesList, currentItem.SeriesList);
                }
            }
        }

        /// <summary>
        /// For each plot matched by Id, missing alignment details are copied in. A null chart on
        /// either side passes a null alignments entity.
        /// </summary>
        private static void UpdateOriginalPlot(IEnumerable<ItemEntityBase> currentChildren, IEnumerable<ItemEntityBase> originalChildren)
        {
            var currentPlot = currentChildren
                .OfType<PlotEntity>()
                .ToDictionary(e => e.Id, e => e);

            foreach (var item in originalChildren.OfType<PlotEntity>().ToArray())
            {
                if (currentPlot.TryGetValue(item.Id, out var currentItem))
                {
                    UpdateAlignmentsEntity(item.SensorgramChartEntity?.AlignmentsEntity, currentItem.SensorgramChartEntity?.AlignmentsEntity);
                }
            }
        }

        /// <summary>
        /// Sort-order lists of epitope binning items matched by Id are adjusted. The single-channel
        /// flag decides whether anything happens.
        /// </summary>
        private static void UpdateOriginalEpitopeBinning(IEnumerable<ItemEntityBase> currentChildren, IEnumerable<ItemEntityBase> originalChildren, bool isSingleChannel)
        {
            var currentEpitopeBinning = currentChildren
                .OfType<EpitopeBinningEntity>()
                .ToDictionary(e => e.Id, e => e);

            foreach (var item in originalChildren.OfType<EpitopeBinningEntity>().ToArray())
            {
                if (currentEpitopeBinning.TryGetValue(item.Id, out var currentItem))
                {
                    UpdateSortOrderListEntity(item.Columns?.SortOrder , currentItem.Columns?.SortOrder , isSingleChannel);
                }
            }
        }

        /// <summary>
        /// An original remove-ranges set is filled only when it exists and is empty. It then gets
        /// one default entry per current item, built from that item's CurveKey. For example, an
        /// empty original and a current set with three curves give three default entries. An
        /// original that already has any entry is kept as it is.
        /// </summary>
        private static void UpdateRemoveRangesCurveSetEntity(RemoveRangesCurveSetEntity originalRemoveRangesCurveSetEntity, RemoveRangesCurveSetEntity currentRemoveRangesCurveSetEntity)
        {
            if (originalRemoveRangesCurveSetEntity == null || originalRemoveRangesCurveSetEntity.Items.Any())
            {
                return;
            }

            // When the original is non-null and empty, this line reads the current set's Items
            // without a null check.
            originalRemoveRangesCurveSetEntity.Items.AddRange(currentRemoveRangesCurveSetEntity.Items
                .Select(i => RemoveRangesCurveModel.CreateDefaultEntity(new EvaluationManagement.CurveLogic.StringKey(i.CurveKey))));
        }

        /// <summary>
        /// Series are matched by GroupKey with ordinal, case-sensitive comparison; series
        /// present in only one document are left for the deep comparison to report. Duplicate keys
        /// in the current list make ToDictionary throw.
        /// </summary>
        private static void UpdateOriginalKineticsAffinitySeries(IEnumerable<SeriesEntity> originalSeriesEntities, IEnumerable<SeriesEntity> currentSeriesEntities)
        {
            var currentAffinitySeriesEntities = currentSeriesEntities.ToDictionary(e => e.GroupKey, e => e, StringComparer.Ordinal);

            foreach (var originalSeriesEntity in originalSeriesEntities)
            {
                if (currentAffinitySeriesEntities.TryGetValue(originalSeriesEntity.GroupKey, out var currentSeriesEntity))
                {
                    // Both MachineLearning objects are dereferenced without a null check.
                    var originalMachineLearning = originalSeriesEntity.MachineLearning;
                    var currentMachineLearning = currentSeriesEntity.MachineLearning;

                    // Only missing values are taken from the current series. A value already
                    // present in the original is kept, even if it differs from the current one.
                    if (!originalMachineLearning.BaselineDifference.HasValue)
                    {
                        originalMachineLearning.BaselineDifference = currentMachineLearning.BaselineDifference;
                    }

                    if (!originalMachineLearning.KdFittedRmaxDividedByKdConstantRmax.HasValue)
                    {
                        originalMachineLearning.KdFittedRmaxDividedByKdConstantRmax = currentMachineLearning.KdFittedRmaxDividedByKdConstantRmax;
                    }

                    // This applies only when the original list exists and is empty and the current
                    // list has entries. For example, an empty original and two current entries
                    // leave the original holding those same two entries. A non-empty original is
                    // not merged.
                    if (originalSeriesEntity.ConstantRmaxCollection != null && originalSeriesEntity.ConstantRmaxCollection.Count == 0
                        && currentSeriesEntity.ConstantRmaxCollection != null && currentSeriesEntity.ConstantRmaxCollection.Count > 0)
                    {
                        originalSeriesEntity.ConstantRmaxCollection.AddRange(currentSeriesEntity.ConstantRmaxCollection);
                    }
                }
            }
        }

        /// <summary>
        /// For the X alignment and the Y zero alignment separately, a null selected detail in the
        /// original is filled with the current object, but only when the current one is non-null.
        /// Details that are already set are never replaced.
        /// </summary>
        private static void UpdateAlignmentsEntity(AlignmentsEntity originalAlignmentsEntity, AlignmentsEntity currentAlignmentsEntity)
        {
            if (originalAlignmentsEntity?.SelectedXAxisAlignment != null && originalAlignmentsEntity.SelectedXAxisAlignment.SelectedAlignmentDetailEntity == null)
            {
                if (currentAlignmentsEntity?.SelectedXAxisAlignment?.SelectedAlignmentDetailEntity != null)
                {
                    originalAlignmentsEntity.SelectedXAxisAlignment.SelectedAlignmentDetailEntity = currentAlignmentsEntity.SelectedXAxisAlignment.SelectedAlignmentDetailEntity;
                }
            }

            if (originalAlignmentsEntity?.SelectedYAxisAlignmentZero != null && originalAlignmentsEntity.SelectedYAxisAlignmentZero.SelectedAlignmentDetailEntity == null)
            {
                if (currentAlignmentsEntity?.SelectedYAxisAlignmentZero?.SelectedAlignmentDetailEntity != null)
                {
                    originalAlignmentsEntity.SelectedYAxisAlignmentZero.SelectedAlignmentDetailEntity = currentAlignmentsEntity.SelectedYAxisAlignmentZero.SelectedAlignmentDetailEntity;
                }
            }
        }

        private static void UpdateSortOrderListEntity(List<SortOrderEntity> originalSortOrderListEntity, List<SortOrderEntity> currentSortOrderListEntity, bool isSingleChannel)
        {
            // An entry counts as a channel entry only when its source is a general variable whose
            // type is Channel.
            bool IsChannel(SortOrderEntity e) => e.Source is GeneralVariableSourceEntity {VariableType: GeneralVariableTypeDal.Channel};

            // The trim applies only in single-channel mode, when both lists exist and the original
            // has exactly one entry more. For example, current 3 and original 4 goes ahead, while
            // current 3 and original 5 returns.
            if (!isSingleChannel ||
                originalSortOrderListEntity == null ||
                currentSortOrderListEntity == null ||
                currentSortOrderListEntity.Count + 1 != originalSortOrderListEntity.Count)
            {
                return;
            }
            if (originalSortOrderListEntity.FindIndex(IsChannel) == -1)
            {
                return;
            }

            var firstChannelItem = originalSortOrderListEntity.FindIndex(IsChannel);
            if (firstChannelItem == -1)
            {
                return;
            }

            // Only the first channel entry is removed, which brings the original count down to the
            // current count.
            originalSortOrderListEntity.RemoveAt(firstChannelItem);
        }

        /// <summary>
        /// The group selections of original export items are normalised first. After that,
        /// audit-trail items that the current export lacks are removed.
        /// </summary>
        private static void UpdateOriginalExport(IEnumerable<EvaluationExportBaseEntity> currentExportItems, List<EvaluationExportBaseEntity> originalExportItems)
        {
            foreach (var evaluationExportEvaluationItemBase in originalExportItems
                         .OfType<EvaluationExportEvaluationItemBaseEntity>())
            {
                var groupSelection = evaluationExportEvaluationItemBase.GroupsSelection;
                if (groupSelection != null)
                {
                    // Selections with zero or one entry are left alone.
                    var count = groupSelection.Count;
                    if (count > 1)
                    {
                        // The list is collapsed only when every entry is the ordinal string "All".
                        // For example, three "All" entries give count 3, and RemoveRange(1, 2)
                        // keeps the first. A list mixing "All" with other keys is unchanged.
                        if (groupSelection.All(g => string.Equals(g.GroupKey, "All", StringComparison.Ordinal)))
                        {
                            groupSelection.RemoveRange(1, count - 1);
                        }
                    }
                }
            }

            // If the original has no audit-trail export, there is nothing to remove and the method
            // ends.
            if (originalExportItems.OfType<EvaluationExportAuditTrailEntity>().FirstOrDefault() == null)
            {
                return;
            }

            var firstCurrentAuditTrail = currentExportItems.OfType<EvaluationExportAuditTrailEntity>().FirstOrDefault();
            if (firstCurrentAuditTrail == null)
            {
                // Every audit-trail item is dropped from the original, not just the first one,
                // because the current export has none.
                originalExportItems.RemoveAll(e => e is EvaluationExportAuditTrailEntity);
            }
        }
        #endregion
    }
}
