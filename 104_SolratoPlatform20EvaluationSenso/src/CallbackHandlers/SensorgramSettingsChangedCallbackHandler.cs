/*
 * Reacts to two sensorgram settings changes through explicit interface methods, working only
 * through the injected model, updaters and dialog service. An alignment change first checks
 * whether the chosen alignment can apply to every filtered curve and warns the user if it cannot,
 * then refreshes subtracted curve groups and thumbnails. A color-by change recolors the chart and
 * then the thumbnails.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers
{
	public sealed class SensorgramSettingsChangedCallbackHandler : ISensorgramSettingsChangedCallback
	{
		private readonly SensorgramModel _sensorgramModel;
		private readonly ICurveSubtractionUpdater _curveSubtractionUpdater;
		private readonly IChartUpdater _chartUpdater;
		private readonly IThumbnailUpdater _thumbnailUpdater;
		private readonly IDialogService _dialogService;

		public SensorgramSettingsChangedCallbackHandler(
			SensorgramModel sensorgramModel,
			ICurveSubtractionUpdater curveSubtractionUpdater,
			IChartUpdater chartUpdater,
			IThumbnailUpdater thumbnailUpdater,
			IDialogService dialogService)
		{
			_sensorgramModel = sensorgramModel;
			_curveSubtractionUpdater = curveSubtractionUpdater;
			_chartUpdater = chartUpdater;
			_thumbnailUpdater = thumbnailUpdater;
			_dialogService = dialogService;
		}

		void ISensorgramSettingsChangedCallback.AlignmentChanged()
		{
			// The filtered curves are copied into a list for the check. The warning is
			// informational only: the method goes on to update curves and thumbnails whether or
			// not the check passes.
			if (!_sensorgramModel.SensorgramChartModel.AlignmentsModel.CanAlignmentsBeAppliedToAll(_sensorgramModel
				.CurveFilterModel.FilteredCurves.ToList()))
			{
				_dialogService
					.ShowMessageBoxWarning("Selected alignment is not available for all sensorgrams." + Environment.NewLine +
					                       Environment.NewLine +
					                       "Only sensorgrams that can be aligned will be shown");
			}

			_curveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();
			_thumbnailUpdater.PopulateThumbnails();
		}

		/// <summary>
		/// Only colors are refreshed here; curve groups and subtraction are not recomputed.
		/// </summary>
		void ISensorgramSettingsChangedCallback.ColorByChanged()
		{
			_chartUpdater.UpdateChartColors();
			_thumbnailUpdater.UpdateThumbnailColors();
		}
	}
}
