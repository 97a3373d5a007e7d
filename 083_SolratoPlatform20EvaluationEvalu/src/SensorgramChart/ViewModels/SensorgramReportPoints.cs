/*
 * Builds the dark blue report point markers for the sensorgram chart and assigns them to the chart
 * in Apply. The list is empty when report points are switched off. Otherwise, each report point of
 * each curve that is not hidden as excluded is located on the curve from its time and window. Each
 * one that has a location becomes a SensorgramReportPoint with the unit RU and the choice model's
 * label flag.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings;
using System.Collections.Generic;
using System.Windows.Media;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
	public class SensorgramReportPoints : ISensorgramCurveAdorner
	{
		private readonly ShowReportPointChoicesModel _showReportPointChoiceModel;
		private readonly IShowHideMarkersCallback _showHideMarkersCallback;
		private readonly SolidColorBrush _reportPointCurveColor = ChartColors.GetBrushFromColor(ChartColor.DarkBlue);

		public SensorgramReportPoints(ShowReportPointChoicesModel showReportPointChoiceModel,
			IShowHideMarkersCallback showHideMarkersCallback)
		{
			_showReportPointChoiceModel = showReportPointChoiceModel;
			_showHideMarkersCallback = showHideMarkersCallback;
		}


		public void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
		{
			chart.ReportPoints = CreateReportPointMarkers(curves);
		}


		public List<IChartReportPoint> CreateReportPointMarkers(IEnumerable<ICurveModel> curves)
		{
			// Hidden report points give a new empty list, not null, so Apply always assigns a
			// list.
			if (!_showReportPointChoiceModel.IsReportPointsShown)
			{
				return new List<IChartReportPoint>();
			}

			var reportPoints = new List<IChartReportPoint>();
			foreach (var curveModel in curves)
			{
				// Excluded curves are skipped only while excluded data is hidden.
				if (!_showHideMarkersCallback.IsExcludedDataShown && curveModel.Markers.Excluded)
				{
					continue;
				}

				foreach (var reportPoint in curveModel.ReportPoints.Keys)
				{
					// The stored time is narrowed to float before CalculateReportPointLocation
					// combines it with the report point's window.
					var time = (float)curveModel.ReportPoints.Time(reportPoint);
					var window = curveModel.ReportPoints.Window(reportPoint);

					var location = curveModel.XyValues.CalculateReportPointLocation(time, window);
					// A null location skips only this report point; the other points of the same
					// curve are still added.
					if (location == null)
					{
						continue;
					}

					var model = curveModel.ReportPoints.GetReportPoint(reportPoint);
					const string reportPointUnit = "RU";
					// The label flag is read at build time, so a change to IsReportPointLabelShown
					// only appears in markers built by a later Apply.
					reportPoints.Add(
						new SensorgramReportPoint(model, reportPointUnit, location,
							_showReportPointChoiceModel.IsReportPointLabelShown,
							reportPoint.Name, _reportPointCurveColor, true));
				}
			}

			return reportPoints;
		}
	}
}
