/*
 * Implements the thumbnail updater by forwarding each operation to the dashboard thumbnails view
 * model or to its thumbnail list. Only a selection change also involves the current-curves
 * updater. Both dependencies arrive through Initialize rather than the constructor, so every
 * method throws NullReferenceException if it is called before Initialize.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public sealed class ThumbnailUpdater : IThumbnailUpdater
	{
		private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;
		private CurrentCurvesUpdater _currentCurvesUpdater;

		public void Initialize(DashboardThumbnailsViewModel dashboardThumbnailsViewModel, CurrentCurvesUpdater currentCurvesUpdater)
		{
			_dashboardThumbnailsViewModel = dashboardThumbnailsViewModel;
			_currentCurvesUpdater = currentCurvesUpdater;
		}

		void IThumbnailUpdater.UpdateSelectedCurveGroup()
		{
			UpdateSelectedCurveGroup();
		}

		/// <summary>
		/// The current curves are recomputed before the list's selected group is updated. Callers
		/// through the interface and through this public method both get the same two steps in the
		/// same order.
		/// </summary>
		public void UpdateSelectedCurveGroup()
		{
			_currentCurvesUpdater.UpdateCurrentCurves();
			_dashboardThumbnailsViewModel.ThumbnailListViewModel.UpdateSelectedGroup();
		}

		void IThumbnailUpdater.PopulateThumbnails()
		{
			_dashboardThumbnailsViewModel.PopulateThumbnails();
		}

		void IThumbnailUpdater.PopulateThumbnails(IEnumerable<CurveGroupModel> newGroups, IEnumerable<CurveGroupModel> changedGroups)
		{
			_dashboardThumbnailsViewModel.PopulateThumbnails(newGroups, changedGroups);
		}

		void IThumbnailUpdater.UpdateThumbnailColors()
		{
			_dashboardThumbnailsViewModel.UpdateThumbnailColors();
		}

		void IThumbnailUpdater.ThumbnailsGroupingChanged()
		{
			_dashboardThumbnailsViewModel.GroupingChanged();
		}

		void IThumbnailUpdater.ThumbnailListHandleGroupsChanged()
		{
			_dashboardThumbnailsViewModel.ThumbnailListViewModel.HandleGroupsChanged();
		}

		void IThumbnailUpdater.RescaleThumbnails()
		{
			RescaleThumbnails();
		}

		private void RescaleThumbnails()
		{
			_dashboardThumbnailsViewModel.ThumbnailListViewModel.RescaleThumbnails();
		}
	}
}
