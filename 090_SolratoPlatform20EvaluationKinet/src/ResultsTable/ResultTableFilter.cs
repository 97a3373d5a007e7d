/*
 * Keeps the classification column's filter choices and the model's visible classifications in
 * step. Setup builds one checkbox entry per classification type assigned to the provider's series,
 * plus an "(Empty)" entry when needed. When the user applies the filter, the handler writes the
 * chosen types back to the model and notifies the callback. AssignClassificationColumn must run
 * first; until then, setup and reset do nothing.
 */
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    internal sealed class ResultTableFilter
    {
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly ResultTableModel _model;
        private readonly IResultTableCallback _callback;

        private ResultTableColumnViewModel _classificationColumn;

        public ResultTableFilter(ISeriesModelProvider seriesModelProvider, ResultTableModel model, IResultTableCallback callback)
        {
            _seriesModelProvider = seriesModelProvider;
            _model = model;
            _callback = callback;
        }

        public void AssignClassificationColumn(ResultTableColumnViewModel classificationColumn)
        {
            _classificationColumn = classificationColumn;
        }

        public void SetupClassificationColumnSearchCriteria()
        {
            if (_classificationColumn is null)
            {
                return;
            }
            // Each distinct type becomes one entry, ordered by display name with natural sorting
            // so "2" sorts before "10". Its id is the enum name, and it starts checked if the
            // model already shows that type.
            var seriesModels = _seriesModelProvider.VisibleSeriesModelsIgnoreClassifications;
            var searchCriteria = seriesModels.SelectMany(s => s.MachineLearning.Classifications.AllAssignedTypes)
                .Distinct()
                .OrderBy(c => ClassificationTypeDisplayNames.ToDisplayName(c), NaturalSortComparer.Default)
                .Select(
                    d => (ISearchCriteria)new SearchCriteria(
                        ClassificationTypeDisplayNames.ToDisplayName(d),
                        d.ToString(),
                        _model.VisibleClassifications.Contains(d),
                        new List<ISearchCriteria>()))
                .ToList();
            // The empty-id entry is added only when some series has no assigned types. The handler
            // recognises it by that empty id.
            if (seriesModels.Any(s => !s.MachineLearning.Classifications.AllAssignedTypes.Any()))
            {
                searchCriteria.Add(new SearchCriteria(
                    "(Empty)",
                    String.Empty,
                    _model.IsEmptyClassificationsVisible,
                    new List<ISearchCriteria>()));
            }
            // Unsubscribing before subscribing keeps exactly one handler attached no matter how
            // often setup runs.
            _classificationColumn.FilterApplied -= OnClassificationColumnFilterApplied;
            _classificationColumn.SetupSearchCriteria(searchCriteria);
            _classificationColumn.FilterApplied += OnClassificationColumnFilterApplied;
        }

        public void ResetFilter()
        {
            _classificationColumn?.ResetFilter();
        }

        private void OnClassificationColumnFilterApplied(object sender, EventArgs e)
        {
            if (_classificationColumn is null)
            {
                return;
            }
            var selectedClassificationIds = _classificationColumn.SelectedSearchCriteriaIds.ToList();
            // Ids were produced by the enum's ToString, so Enum.Parse maps them back. An id naming
            // no member would throw.
            _model.VisibleClassifications = selectedClassificationIds.Where(x => !string.IsNullOrEmpty(x))
                .Select(id => (ClassificationType)Enum.Parse(typeof(ClassificationType), id))
                .ToList();
            // A selected empty id means the "(Empty)" entry is checked.
            _model.IsEmptyClassificationsVisible = selectedClassificationIds.Any(string.IsNullOrEmpty);

            // The model is updated before the callback runs, so it sees the new visible
            // classifications.
            _callback.VisibleClassificationsChanged();
        }
    }
}
