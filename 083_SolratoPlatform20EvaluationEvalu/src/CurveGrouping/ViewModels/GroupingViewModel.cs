/*
 * Settings-panel section for data grouping. It builds one choice view model per model choice and
 * shows the included choices as a joined label, along with the number of curve groups. Flow: a
 * choice's IsIncluded setter calls IncludedChanged. That tells the parent, re-raises the group
 * count, and then refreshes every choice and the summary label.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	public class GroupingViewModel : ExpandableSettingItemViewModelBase, IGroupingViewModel
	{
		private readonly IParentGroupingViewModel _parentGroupingViewModel;

		public GroupingViewModel(GroupingModel model, IParentGroupingViewModel parentGroupingViewModel) : base("Data grouping")
		{
			Model = model;
			_parentGroupingViewModel = parentGroupingViewModel;
			// Choices are built during construction, so GroupingChoices is set before any binding
			// reads it.
			UpdateGroupingChoices();
		}

		public virtual void Refresh()
		{
			foreach (var groupingChoice in GroupingChoices)
			{
				groupingChoice.Update();
			}

			RaisePropertyChanged(() => GroupingChoicesDisplayString);
		}

		/// <summary>
		/// Replaces the whole collection rather than editing it, then raises the change so bindings
		/// switch to the new instance.
		/// </summary>
		public void UpdateGroupingChoices()
		{
			var groupingChoices = new ObservableCollection<GroupingChoiceViewModel>(Model.GroupingChoices.Select(CreateChoiceViewModel));
			GroupingChoices = groupingChoices;
			RaisePropertyChanged(() => GroupingChoices);
		}

		private GroupingChoiceViewModel CreateChoiceViewModel(GroupingChoiceModel groupingChoiceModel)
		{
			// Injection choices get the subclass so that their labels include the injection. All
			// other choices use the plain view model.
			if (groupingChoiceModel is InjectionGroupingChoiceModel injectionChoiceModel)
			{
				return new InjectionGroupingChoiceViewModel(injectionChoiceModel, this);
			}

			return new GroupingChoiceViewModel(groupingChoiceModel, this);
		}

		internal GroupingModel Model { get; }

		public ObservableCollection<GroupingChoiceViewModel> GroupingChoices { get; private set; }

		public string GroupingChoicesDisplayString
		{
			get
			{
				var choiceViewModels = IncludedGroupingChoiceViewModels.ToList();
				if (choiceViewModels.Any())
				{
					// Labels of included choices, in collection order, joined by hyphens. For
					// example, included "Run" and "Cycle" give "by Run-Cycle".
					return "by " + string.Join("-", choiceViewModels.Select(g => g.DisplayName));
				}

				return "No grouping selected";
			}
		}

		private IEnumerable<GroupingChoiceViewModel> IncludedGroupingChoiceViewModels => GroupingChoices.Where(g => g.IsIncluded);

		/// <summary>
		/// The curve groups are enumerated again on every read.
		/// </summary>
		public string CurveGroupsCountDisplayString => Model.CurveGroups.Count().ToString(CultureInfo.CurrentCulture);

		public void UpdateTitle(string groupingModeDisplayName)
		{
			// For example, a mode name M with 3 curve groups gives "Data grouping: M (3)".
			Title = "Data grouping: " + groupingModeDisplayName + " (" + CurveGroupsCountDisplayString + ")";
		}

		public void IncludedChanged()
		{
			// The parent is told first. The count and labels are re-raised only afterwards, so
			// bindings read them after the parent has handled the change.
			_parentGroupingViewModel.GroupingIncludedChanged();
			RaisePropertyChanged(() => CurveGroupsCountDisplayString);
			Refresh();
		}
	}
}
