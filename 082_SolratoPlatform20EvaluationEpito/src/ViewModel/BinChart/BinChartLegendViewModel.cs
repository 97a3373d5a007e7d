/*
 * Presents the bin chart legend: a title naming the selected metadata source, one item per
 * metadata value, and a placement stored in the legend model. The constructor builds the contents
 * once, and they are rebuilt only when UpdateLegendContents is called. Visibility changes are only
 * announced through UpdateLegendVisibility. Lock state is read straight from the GxP feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartLegendViewModel : PropertyChangedNotifier, IBinLegend, IChartLegendSettingsViewModel
    {
        private readonly IBinChartLegendModel _legendModel;

        private readonly IBinChartMetadataProvider _metadataProvider;

        private readonly ICurvePointSourceDisplayNames _curvePointSourceDisplayNames;

        private readonly IGxPFeature _gxPFeature;

        private string _title;

        private IList<ILegendItem> _legendItems;

        public string Title
        {
            get => _title;
            private set
            {
                if (string.Equals(value, _title, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;

                RaisePropertyChanged(() => Title);
            }
        }

        public IList<ILegendItem> LegendItems
        {
            get => _legendItems;
            private set
            {
                // This compares references. UpdateLegendContents always builds a new list, so
                // every rebuild raises a notification even when the items are unchanged.
                if (value == _legendItems)
                {
                    return;
                }

                _legendItems = value;

                RaisePropertyChanged(() => LegendItems);
            }
        }

        /// <summary>
        /// Example: with placement Right and the tag layer visible, this yields Right. With the tag
        /// layer off it yields Hidden, while LegendPlacement still reports Right.
        /// </summary>
        public ChartLegendPosition LegendPosition => _legendModel.IsTagLayerVisible
            ? LegendPlacement
            : ChartLegendPosition.Hidden;

        public ChartLegendPosition LegendPlacement
        {
            get => _legendModel.LegendPlacementLocation.MapToChart();
            // The value is mapped to the model's type first and compared there. Only a real change
            // writes the model and raises both LegendPlacement and LegendPosition, because
            // LegendPosition is derived from the placement.
            set
            {
                var type = value.MapToModel();

                if (Equals(type, _legendModel.LegendPlacementLocation))
                {
                    return;
                }

                _legendModel.LegendPlacementLocation = type;

                RaisePropertyChanged(() => LegendPlacement);

                RaisePropertyChanged(() => LegendPosition);
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public BinChartLegendViewModel(IBinChartLegendModel legendModel, IBinChartMetadataProvider metadataProvider,
            ICurvePointSourceDisplayNames curvePointSourceDisplayNames, IGxPFeature gxPFeature )
        {
            _legendModel = legendModel;
            _metadataProvider = metadataProvider;
            _curvePointSourceDisplayNames = curvePointSourceDisplayNames;
            _gxPFeature = gxPFeature;

            UpdateLegendContents();
        }

        public void UpdateLegendContents()
        {
            // With no selected metadata source the title falls back to "(Empty)", and every legend
            // item then shows "N/A".
            Title = _metadataProvider.SelectedMetadataSource == null
                ? "(Empty)"
                : _curvePointSourceDisplayNames.FindVariableDescription(
                    _metadataProvider.SelectedMetadataSource.Source);

            LegendItems = _metadataProvider.AllMetadataAndIndex
                .Select(m => new BinChartLegendItemViewModel(m, _metadataProvider.SelectedMetadataSource))
                .ToList<ILegendItem>();
        }

        /// <summary>
        /// This only raises the notification. The tag-layer flag lives in the legend model and must
        /// already hold its new value.
        /// </summary>
        public void UpdateLegendVisibility()
        {
            RaisePropertyChanged(() => LegendPosition);
        }
    }
}
