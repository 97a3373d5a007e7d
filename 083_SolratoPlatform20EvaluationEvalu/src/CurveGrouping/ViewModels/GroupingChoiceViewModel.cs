/*
 * Wraps one grouping choice for the settings panel, exposing its label, its visibility (the
 * model's IsEnabled) and its inclusion flag. Setting the flag writes to the model and notifies the
 * owning grouping view model. That owner then refreshes every choice, which raises the change
 * notifications here.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	public class GroupingChoiceViewModel : PropertyChangedNotifier
	{
		private readonly IGroupingViewModel _groupingViewModel;
		protected GroupingChoiceModel Model { get; set; }

		public GroupingChoiceViewModel(GroupingChoiceModel model, IGroupingViewModel groupingViewModel)
		{
			Model = model;
			_groupingViewModel = groupingViewModel;
		}

		public virtual string DisplayName => GroupingChoiceTypeDisplayNames.ToDisplayName(Model.ChoiceType);

		/// <summary>
		/// Empty hook in the base class. Subclasses override it to re-raise label changes when
		/// Update runs.
		/// </summary>
		protected virtual void UpdateDisplayName()
		{
		}

		public void Update()
		{
			UpdateDisplayName();
			RaisePropertyChanged(() => IsVisible);
			RaisePropertyChanged(() => IsIncluded);
		}

		public bool IsIncluded
		{
			get { return Model.IsIncluded; }
			set
			{
				// An unchanged value returns early, so no busy cursor is shown and the owner is
				// not notified.
				if (Model.IsIncluded == value)
				{
					return;
				}

				// The busy cursor is shown before the model changes and the owner is notified.
				BusyMouseCursor.Show();
				Model.IsIncluded = value;
				// No PropertyChanged is raised here. GroupingViewModel.IncludedChanged calls
				// Refresh, which calls Update on every choice, and Update raises IsIncluded.
				_groupingViewModel.IncludedChanged();
			}
		}

		public bool IsVisible => Model.IsEnabled;
	}
}
