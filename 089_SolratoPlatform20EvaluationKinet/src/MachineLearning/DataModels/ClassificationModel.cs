/*
 * Exposes classification state for the current series selection and lets callers flip one
 * classification on every selected series at once. Reads come from SeriesModelSelection. Writes go
 * to each series' classifications and are then reported through the change callback. ConstantRmax
 * changes also go to ConstantRmaxClassificationModel, which refits those series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public class ClassificationModel
    {
        private readonly SeriesModelSelection _seriesModelSelection;

        private readonly ConstantRmaxClassificationModel _constantRmaxClassificationModel;

        private readonly IClassificationChangeCallback _callback;

        public event EventHandler SelectionChanged
        {
            add => _seriesModelSelection.SelectionChanged += value;
            remove => _seriesModelSelection.SelectionChanged -= value;
        }

        /// <summary>
        /// A null selection becomes an empty list, and each read makes a fresh array copy, so
        /// callers get a snapshot.
        /// </summary>
        public IReadOnlyList<SeriesModel> SelectedSeriesModels => (_seriesModelSelection.SelectedSeriesModels?.ToArray()) ?? Array.Empty<SeriesModel>();

        public string SeriesId
        {
            get
            {
                var selectedSeriesModels = SelectedSeriesModels;

                // Zero series give a placeholder and several give a generic label. Exactly one
                // series gets a caption built from that series and the injection provider of its
                // first sample curve.
                switch (selectedSeriesModels.Count)
                {
                    case 0:
                        return "N/A";
                    case 1:
                        return CaptionFactory.CreateAffinitySystemCaption(selectedSeriesModels.First(), selectedSeriesModels.First().SampleCurves.First().VariableAndResponseInjectionProvider);
                    default:
                        return "Multiple selection";
                }
            }
        }

        /// <summary>
        /// Tri-state result: false when nothing is selected, the shared value when all selected
        /// series agree, and null when they differ. For example, one assigned and one unassigned
        /// series give the distinct values true and false, so the result is null.
        /// </summary>
        public bool? GetIsAssigned(ClassificationType classification)
        {
            if (!SelectedSeriesModels.Any())
            {
                return false;
            }

            var values = SelectedSeriesModels.Select(s => s.MachineLearning.Classifications.GetIsAssigned(classification)).Distinct().ToList();

            return values.Count == 1 ? values[0] : null;
        }

        public void ToggleIsAssigned(ClassificationType classification)
        {
            // A mixed (null) state counts as unassigned, so toggling a mixed selection assigns the
            // classification to every series. Toggling when all series are assigned clears it
            // everywhere.
            SetIsAssigned(classification, !(GetIsAssigned(classification) ?? false));
        }

        private void SetIsAssigned(ClassificationType classification, bool isAssigned)
        {
            var changed = false;
            var changedModels = new List<SeriesModel>();

            foreach (var seriesModel in SelectedSeriesModels)
            {
                var oldClassification = seriesModel.MachineLearning.Classifications.GetIsAssigned(classification);
                // Only series whose value actually changes are written and reported, so the
                // callbacks never fire for writes that change nothing.
                if (oldClassification != isAssigned)
                {
                    if (classification == ClassificationType.ConstantRmax)
                    {
                        changedModels.Add(seriesModel);
                    }

                    seriesModel.MachineLearning.Classifications.SetIsAssigned(classification, isAssigned);
                    _callback.ClassificationChangedForSeries(seriesModel);
                    changed = true;
                }
            }

            // ConstantRmax changes are collected and refitted in one batch after the loop, once
            // every per-series callback has fired.
            if (changedModels.Any())
            {
                _constantRmaxClassificationModel.UpdateConstantRmax(changedModels, isAssigned);
            }

            if (changed)
            {
                _callback.ClassificationChanged();
            }
        }

        /// <summary>
        /// Uses the same tri-state rule as the classification overload, but compares each series'
        /// AcceptanceState.
        /// </summary>
        public bool? GetIsAssigned(AcceptanceState acceptanceState)
        {
            if (!SelectedSeriesModels.Any())
            {
                return false;
            }

            var values = SelectedSeriesModels.Select(s => s.AcceptanceState == acceptanceState).Distinct().ToList();

            return values.Count == 1 ? values[0] : null;
        }

        public ClassificationModel(SeriesModelSelection seriesModelSelection, ConstantRmaxClassificationModel constantRmaxClassificationModel, IClassificationChangeCallback callback)
        {
            _seriesModelSelection = seriesModelSelection;
            _constantRmaxClassificationModel = constantRmaxClassificationModel;
            _callback = callback;
        }
    }
}
