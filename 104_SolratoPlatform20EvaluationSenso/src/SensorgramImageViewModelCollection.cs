/*
 * Supplies the images for a sensorgram export: one image per curve group thumbnail, ordered by the
 * thumbnail list's sorting, followed by a single legend. The class builds its own thumbnails and
 * list view models from the model's thumbnail settings and passes itself to the thumbnails view
 * model. It serves as the marker and excluded-data state that only reports values, and its setters
 * do nothing. Reset fills the groups and must run before enumerating. Dispose releases the two
 * view models the class created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public class SensorgramImageViewModelCollection :
		IImageViewModelCollection,
		IShowHideMarkersCallback,
		IMarkersGuiState
	{
		private readonly SensorgramModel _model;
		private readonly ThumbnailChartSize _chartSize;
		private readonly SensorgramThumbnailsViewModel _sensorgramThumbnailsViewModel;
		private readonly SingleChartThumbnailListViewModel _thumbnailListViewModel;
		private readonly bool? _isExcludedDataShownOverride;
		private readonly IExportLegendImageViewModelCreator _legendCreator;

		/// <summary>
		/// Three groups give a Count of 4, which matches what the enumerator yields.
		/// </summary>
		public int Count => _sensorgramThumbnailsViewModel.Groups.Count + LegendCount;
		private const int LegendCount = 1;

		/// <summary>
		/// With no override, excluded-data visibility follows the model's GUI state.
		/// </summary>
		public SensorgramImageViewModelCollection(SensorgramModel model, ColorByViewModel colorByViewModel, ThumbnailChartSize chartSize, IExportLegendImageViewModelCreator legendCreator)
			: this(model, colorByViewModel, chartSize, null, legendCreator)
		{
		}

		public SensorgramImageViewModelCollection(SensorgramModel model, ColorByViewModel colorByViewModel, ThumbnailChartSize chartSize, bool? isExcludedDataShownOverride, IExportLegendImageViewModelCreator legendCreator)
		{
			_model = model ?? throw new ArgumentNullException(nameof(model));
			_chartSize = chartSize;
			_sensorgramThumbnailsViewModel = new SensorgramThumbnailsViewModel(_model.ThumbnailSettings, colorByViewModel, this, new ImageThumbnailGroupParentCallback());
			_thumbnailListViewModel = new SingleChartThumbnailListViewModel(_sensorgramThumbnailsViewModel, _model.ThumbnailSettings, new CurveGroupComparer(model.GroupingModel), null, model.GxPFeature);

			_isExcludedDataShownOverride = isExcludedDataShownOverride;
			_legendCreator = legendCreator;
		}

		/// <summary>
		/// The order is: axis ranges from the settings, then thumbnails from the subtracted curve
		/// groups, then rescaling of the populated thumbnails.
		/// </summary>
		public void Reset()
		{
			UpdateManualRange();
			_sensorgramThumbnailsViewModel.PopulateThumbnails(_model.SubtractedCurveGroups, null, false);
			_thumbnailListViewModel.RescaleThumbnails();
		}

		private void UpdateManualRange()
		{
			_thumbnailListViewModel.ThumbnailXAxisSettingsViewModel.ManualRange.SetMinMax(_model.ThumbnailSettings.XSettings.ManualMin, _model.ThumbnailSettings.XSettings.ManualMax);
			_thumbnailListViewModel.ThumbnailYAxisSettingsViewModel.ManualRange.SetMinMax(_model.ThumbnailSettings.YSettings.ManualMin, _model.ThumbnailSettings.YSettings.ManualMax);
		}

		/// <summary>
		/// A non-null override wins. For example, false hides excluded data even when the GUI state
		/// shows it.
		/// </summary>
		public bool IsExcludedDataShown => _isExcludedDataShownOverride ?? _model.GuiState.IsExcludedDataShown;

		public void ExcludedDataVisible(bool value)
		{
			// Do nothing, nobody can change this
		}

		public IEnumerator<IImageViewModel> GetEnumerator()
		{
			// Each sorted group becomes an image that is marked selected if it is primary or
			// secondary selected. Cast throws if a group is not a CurveGroupViewModel, and the
			// legend is always last.
			return _thumbnailListViewModel.Sorted(_sensorgramThumbnailsViewModel.Groups).Cast<CurveGroupViewModel>().Select(g => new ImageViewModel(g, _chartSize, g.IsPrimarySelected || g.IsSecondarySelected)).Concat(CreateLegendItems()).GetEnumerator();
		}

		private IEnumerable<IImageViewModel> CreateLegendItems()
		{
			// Because this is an iterator, CreateLegend runs lazily, once on each enumeration, so
			// every pass gets a new legend.
			yield return _legendCreator.CreateLegend();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool IsCurveMarkersShown => _model.GuiState.IsCurveMarkersShown;

		public void CurveMarkersVisible(bool value)
		{
			// Do nothing, nobody can change this
		}

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		private bool _disposed = false;

		/// <summary>
		/// Disposes the two view models this instance created, and does it only once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				_sensorgramThumbnailsViewModel.Dispose();
				_thumbnailListViewModel.Dispose();
			}

			_disposed = true;
		}
		#endregion
	}
}
