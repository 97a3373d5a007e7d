/*
 * Base view model for the thumbnail of one curve group. Name, size, selection and acceptance state
 * are all read through the shared settings and group-selection objects passed in at construction.
 * A subclass supplies the chart, and this class adjusts that chart's axes to the axis settings and
 * to the thumbnail size. Selection state is computed on each read, so owners must call
 * SelectionUpdated for bindings to pick up changes.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	public abstract class CurveGroupViewModel : ValidatingViewModel, IThumbnailViewModel, IStandardThumbnailViewModel
	{
		public abstract ThumbnailChartViewModel ChartViewModel { get; }

		internal ThumbnailSettingsModel Settings { get; }

		internal IThumbnailGroups GroupSelection { get; }

		public ICurveGroupModel Group { get; set; }

		/// <summary>
		/// Defaults to the group's key; subclasses may override the label.
		/// </summary>
		public virtual string GroupName => Group.GroupKey;

		public virtual string GroupNameWhenCollapsed => GroupName;

		public ThumbnailSize ThumbnailSize => Settings.ThumbnailSize;

		public virtual ThumbnailChartSize ThumbnailChartSize => ThumbnailChartSize.Screen;

		/// <summary>
		/// A new command is created on each read. Executing it passes this view model to the group
		/// selection.
		/// </summary>
		public ICommand SelectItemCommand
		{
			get
			{
				return new DelegateCommand(() => GroupSelection.SelectionRequested(this));
			}
		}

		public bool IsPrimarySelected => GroupSelection.IsPrimarySelected(this);

		public bool IsSecondarySelected => GroupSelection.IsSecondarySelected(this);

		public GroupAcceptanceState AcceptanceState => GroupSelection.AcceptanceState(this);

		protected CurveGroupViewModel(ICurveGroupModel group, ThumbnailSettingsModel settings, IThumbnailGroups groupSelection)
		{
			Settings = settings;
			Group = group;
			GroupSelection = groupSelection;
		}

		/// <summary>
		/// The Y settings are applied to both the left and the right axis, so the two stay
		/// identical. A manual range is always set. Auto-scale is on only in Individual scale mode,
		/// where the manual range serves as a fallback. The chart then zooms out to the new bounds.
		/// </summary>
		public void Rescale(ThumbnailAxisSettingsViewModel xSettings, ThumbnailAxisSettingsViewModel ySettings)
		{
			var minMaxY = ySettings.CurrentMinMax();
			ChartViewModel.YAxis.SetManualMinMax(minMaxY.MinimumValue, minMaxY.MaximumValue);
			ChartViewModel.YAxis.IsAutoScale = ySettings.ScaleMode == ScaleMode.Individual;
			ChartViewModel.YAxis.IsLogarithmic = ySettings.IsLogarithmicScale;

			ChartViewModel.RightAxis.SetManualMinMax(minMaxY.MinimumValue, minMaxY.MaximumValue);
			ChartViewModel.RightAxis.IsAutoScale = ySettings.ScaleMode == ScaleMode.Individual;
			ChartViewModel.RightAxis.IsLogarithmic = ySettings.IsLogarithmicScale;

			var minMaxX = xSettings.CurrentMinMax();
			ChartViewModel.XAxis.SetManualMinMax(minMaxX.MinimumValue, minMaxX.MaximumValue);
			ChartViewModel.XAxis.IsAutoScale = xSettings.ScaleMode == ScaleMode.Individual;
			ChartViewModel.XAxis.IsLogarithmic = xSettings.IsLogarithmicScale;

			ChartViewModel.Zooming.ZoomOutToShowMax();
		}

		public CurveDataBounds CalculateMinMax()
		{
			return ChartViewModel.CalculateMinMax();
		}

		/// <summary>
		/// The X and Y axes are hidden only for Small thumbnails. Bindings are told that
		/// ThumbnailSize changed.
		/// </summary>
		public void SizeChanged()
		{
			ChartViewModel.XAxis.Visible = Settings.ThumbnailSize != ThumbnailSize.Small;
			ChartViewModel.YAxis.Visible = Settings.ThumbnailSize != ThumbnailSize.Small;

			RaisePropertyChanged(() => ThumbnailSize);
		}

		public void UpdateSize()
		{
			// XAxis.Visible records the last size that was applied. SizeChanged runs only when it
			// disagrees with the settings, for example when the size moved from Small to another
			// size while the axis is still hidden.
			if (ChartViewModel.XAxis.Visible != (Settings.ThumbnailSize != ThumbnailSize.Small))
			{
				SizeChanged();
			}
		}

		/// <summary>
		/// Re-raises both selection flags so that bindings re-query the group selection.
		/// </summary>
		public void SelectionUpdated()
		{
			RaisePropertyChanged(() => IsPrimarySelected);
			RaisePropertyChanged(() => IsSecondarySelected);
		}
	}
}
