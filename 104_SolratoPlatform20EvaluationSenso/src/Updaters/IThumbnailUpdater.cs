/*
 * Declares the thumbnail operations the callback handlers rely on: selection, population,
 * coloring, grouping changes, group list changes and rescaling.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface IThumbnailUpdater
	{
		void UpdateSelectedCurveGroup();
		void PopulateThumbnails();
		/// <summary>
		/// Overload that receives new and changed curve groups as two separate sequences.
		/// </summary>
		void PopulateThumbnails(
			IEnumerable<CurveGroupModel> newGroups,
			IEnumerable<CurveGroupModel> changedGroups);
		void UpdateThumbnailColors();
		void ThumbnailsGroupingChanged();
		void ThumbnailListHandleGroupsChanged();
		void RescaleThumbnails();
	}
}
