/*
 * Produces one chart image per group of solvent correction table rows. Reset must run first: it
 * groups the rows by channel, flow cell or cycle and picks the title prefix. Before that, Count is
 * 0 and enumeration has no grouping to walk. Enumeration is lazy. For each group it selects that
 * group's rows in the shared solvent correction view model, then reads that model's points, curves
 * and visible boundary lines into a thumbnail chart. The model's selection is left at the last
 * group enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template
{
    public class SolventCorrectionImageViewModelCollection : IImageViewModelCollection
    {
        private readonly ThumbnailChartSize _chartSize;
        private readonly SolventCorrectionViewModel _solventCorrectionViewModel;
        private readonly ExportSortByChannelCycle _sortBy;

        private List<IGrouping<string, SolventCorrectionTableRow>> _grouping;
        private string _groupPrefix;
        private bool _disposed;

        /// <summary>
        /// Zero until Reset has built a grouping.
        /// </summary>
        public int Count => _grouping?.Count ?? 0;

        public SolventCorrectionImageViewModelCollection(SolventCorrectionViewModel solventCorrectionViewModel, ExportSortByChannelCycle sortBy, ThumbnailChartSize chartSize)
        {
            _solventCorrectionViewModel = solventCorrectionViewModel;
            _sortBy = sortBy;
            _chartSize = chartSize;
        }

        public void Reset()
        {
            var sensorgramTableRows = _solventCorrectionViewModel.SolventCorrectionTableRows;
            // This grouping is used only when sorting by channel. Its key is the channel number or
            // the flow cell display text, depending on channel visibility.
            var grouping = _solventCorrectionViewModel.ChannelVisibility
                ? sensorgramTableRows.GroupBy(r => r.Channel.ToString(CultureInfo.CurrentCulture))
                : sensorgramTableRows.GroupBy(r => r.FlowCellToDisplay);

            // Sorting by cycle groups by cycle number and ignores channel visibility.
            _grouping = _sortBy == ExportSortByChannelCycle.SortByChannel
                ? grouping.ToList()
                : sensorgramTableRows.GroupBy(r => r.Cycle.ToString(CultureInfo.CurrentCulture)).ToList();

            var channelSortPrefix = _solventCorrectionViewModel.ChannelVisibility ? "Channel " : "Flow cell ";
            // For example, with channels visible and sorting by channel, channel 2 gets the title
            // "Channel 2". Sorting by cycle, cycle 5 gets "Cycle 5".
            _groupPrefix = _sortBy == ExportSortByChannelCycle.SortByChannel ? channelSortPrefix : "Cycle ";
        }

        [NotNull]
        public IEnumerator<IImageViewModel> GetEnumerator()
        {
            return CreateImageViewModelsForEnumerator().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<IImageViewModel> CreateImageViewModelsForEnumerator()
        {
            // Axis text and units are shown only for the large chart size, and are empty strings
            // otherwise.
            var showLabels = ThumbnailChartSize.Large == _chartSize;
            return CreateImageViewModels(showLabels);
        }

        private IEnumerable<IImageViewModel> CreateImageViewModels(bool showLabels)
        {
            foreach (var g in _grouping)
            {
                var selectedRows = g.ToList();
                // The chart properties read below are taken after this selection, so each image
                // shows the chart state for this group's rows.
                _solventCorrectionViewModel.SetSelectedTableRows(new ObservableCollection<object>(selectedRows));
                var title = _groupPrefix + g.Key.ToString(CultureInfo.InvariantCulture);
                var viewModel = new ThumbnailChartViewModel
                {
                    LeftPoints = _solventCorrectionViewModel.SolventCorrectionChartViewModel.Points,
                    CalculatedCurves = _solventCorrectionViewModel.SolventCorrectionChartViewModel.CalculatedCurves,
                    XAxis =
                    {
                        Visible = true,
                        IsAutoScale = true,
                        Text = showLabels ? _solventCorrectionViewModel.SolventCorrectionChartViewModel.ChartSettings.XAxis.Text : "",
                        Unit = showLabels ? _solventCorrectionViewModel.SolventCorrectionChartViewModel.ChartSettings.XAxis.Unit : ""
                    },
                    YAxis =
                    {
                        Visible = true,
                        IsAutoScale = true,
                        Text = showLabels ? _solventCorrectionViewModel.SolventCorrectionChartViewModel.ChartSettings.YAxis.Text : "",
                        Unit = showLabels ? _solventCorrectionViewModel.SolventCorrectionChartViewModel.ChartSettings.YAxis.Unit : ""
                    }
                };
                // Only boundary lines visible at this point become reference lines in the image.
                foreach (var line in _solventCorrectionViewModel.SolventCorrectionChartViewModel.BoundaryLines.Where(l => l.Visible))
                {
                    viewModel.AddReferenceLine(line);
                }

                // The thumbnail is zoomed out to show all of its content before it is wrapped as
                // an image.
                viewModel.Zooming.ZoomOutToShowMax();
                yield return new ChartImageViewModel(viewModel, title, _chartSize);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose only sets a flag, and later calls return at once.
            if (_disposed) { return; }

            _disposed = true;
        }
    }
}
