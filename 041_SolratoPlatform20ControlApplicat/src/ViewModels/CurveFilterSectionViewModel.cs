/*
 * Keeps one section of a curve filter: a list of item view models whose included flags decide
 * which curves pass, mirrored into a CurveFilterSectionModel. Each item's IsIncludedChanged is
 * routed to OnCurveFilterSectionItemViewModelPropertyChanged, which copies the change to other
 * selected items and raises the summary properties and IncludedStatusChanged. Before items are
 * replaced or removed, their include state is saved by display name in a history list. Items added
 * later take their state back from that history, so a section rebuilt with the same names keeps
 * the user's choices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
	public class CurveFilterSectionViewModel : ValidationBase, ICurveFilterSectionViewModel
	{
		private bool _disposed;

		private ObservableCollection<object> _selectedItems;

		private ObservableCollection<ICurveFilterSectionItemViewModel> _filterSectionItems;

		private ICommand _includeCommand;

		/// <summary>
		/// Reported by IncludedStatus while the section has no items. IncludeCommand overwrites it
		/// with the value it last applied, and it starts as true.
		/// </summary>
		private bool _includStatusForAllWhenEmpty = true;

		private CurveFilterSectionModel Model
		{
			get;
			set;
		}

		/// <summary>
		/// Clones of removed item models, matched by DisplayName. RemoveFilterSectionItems writes
		/// to it and IsIncludedIn reads from it.
		/// </summary>
		private List<CurveFilterSectionItemModel> FilterSectionItemHistory
		{
			get;
			set;
		}

		public string DisplayName { get; private set; }

		public event EventHandler IncludedStatusChanged;

		public string AutomationId => null;

		/// <summary>
		/// True as soon as one item is excluded, false for a null or empty list. The cast requires
		/// every item to be a CurveFilterSectionItemViewModel.
		/// </summary>
		public bool IsBlockingAnyCurves
		{
			get
			{
				if (FilterSectionItems != null)
				{
					foreach (ICurveFilterSectionItemViewModel filterSectionItem in FilterSectionItems)
					{
						if (!((CurveFilterSectionItemViewModel)filterSectionItem).IsIncluded)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		public bool IsLocked => false;

		public bool IsLockable => false;

		public CurveFilterSectionViewModel(string displayName, CurveFilterSectionModel model)
		{
			SelectedItems = new ObservableCollection<object>();
			Model = model;
			FilterSectionItemHistory = new List<CurveFilterSectionItemModel>();
			DisplayName = displayName;
		}

		/// <summary>
		/// Reorders in place with Clear and Add, so the bound collection instance stays the same.
		/// For example, "beta", "Alpha", "gamma" become "Alpha", "beta", "gamma".
		/// Model.FilterSectionItems keeps its old order.
		/// </summary>
		public void SortFilterSectionItems()
		{
			lock (_filterSectionItems)
			{
				List<ICurveFilterSectionItemViewModel> list = _filterSectionItems.OrderBy((ICurveFilterSectionItemViewModel f) => f.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
				_filterSectionItems.Clear();
				foreach (ICurveFilterSectionItemViewModel item in list)
				{
					_filterSectionItems.Add(item);
				}
			}
			RaisePropertyChanged(() => FilterSectionItems);
		}

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public ObservableCollection<ICurveFilterSectionItemViewModel> FilterSectionItems
		{
			get
			{
				return _filterSectionItems;
			}
			set
			{
				if (value != null)
				{
					ObservableCollection<CurveFilterSectionItemModel> observableCollection = new ObservableCollection<CurveFilterSectionItemModel>();
					// Old items go first, so their include state reaches the history before the
					// new items read it.
					RemoveFilterSectionItems();
					foreach (CurveFilterSectionItemViewModel item in value)
					{
						item.IsIncludedChanged += FilterSectionItemIsIncludedChanged(item);
						// An item whose name is in the history takes its saved flag, otherwise it
						// keeps its own flag. Without a history every item starts included.
						if (FilterSectionItemHistory != null)
						{
							item.Model.IsIncluded = IsIncludedIn(item, FilterSectionItemHistory);
						}
						else
						{
							item.Model.IsIncluded = true;
						}
						observableCollection.Add(item.Model);
					}
					Model.FilterSectionItems = observableCollection;
					_filterSectionItems = value;
					RaisePropertyChanged(() => FilterSectionItems);
				}
			}
		}

		private EventHandler FilterSectionItemIsIncludedChanged(CurveFilterSectionItemViewModel filterSectionItemViewModel)
		{
			return delegate
			{
				OnCurveFilterSectionItemViewModelPropertyChanged(filterSectionItemViewModel);
			};
		}

		public void AddFilterSectionItem(CurveFilterSectionItemViewModel sectionItem)
		{
			if (sectionItem == null)
			{
				throw new ArgumentNullException("sectionItem");
			}
			if (_filterSectionItems != null)
			{
				sectionItem.IsIncludedChanged += FilterSectionItemIsIncludedChanged(sectionItem);
				_filterSectionItems.Add(sectionItem);
				if (FilterSectionItemHistory != null)
				{
					sectionItem.Model.IsIncluded = IsIncludedIn(sectionItem, FilterSectionItemHistory);
				}
				Model.FilterSectionItems.Add(sectionItem.Model);
			}
		}

		public void RemoveFilterSectionItems()
		{
			if (_filterSectionItems == null)
			{
				return;
			}
			// Updates the history entry with the same DisplayName, or adds a clone of the item's
			// model.
			foreach (CurveFilterSectionItemViewModel item in _filterSectionItems.Cast<CurveFilterSectionItemViewModel>())
			{
				CurveFilterSectionItemViewModel choice = item;
				CurveFilterSectionItemModel curveFilterSectionItemModel = FilterSectionItemHistory.FirstOrDefault((CurveFilterSectionItemModel x) => x.DisplayName.Equals(choice.Model.DisplayName));
				if (curveFilterSectionItemModel != null)
				{
					curveFilterSectionItemModel.IsIncluded = choice.Model.IsIncluded;
				}
				else
				{
					FilterSectionItemHistory.Add(choice.Model.Clone() as CurveFilterSectionItemModel);
				}
				choice.IsIncludedChanged -= FilterSectionItemIsIncludedChanged(choice);
				choice.Dispose();
			}
			_filterSectionItems.Clear();
			Model.FilterSectionItems.Clear();
		}

		/// <summary>
		/// Returns the flag of the first history entry whose DisplayName equals the item's,
		/// compared ordinally and case-sensitively. With no match or no history, it returns the
		/// item's current IsIncluded.
		/// </summary>
		private static bool IsIncludedIn(CurveFilterSectionItemViewModel sectionItem, IEnumerable<CurveFilterSectionItemModel> historyChoiceCollection)
		{
			if (historyChoiceCollection != null)
			{
				foreach (CurveFilterSectionItemModel item in historyChoiceCollection.ToList())
				{
					if (sectionItem.DisplayName.Equals(item.DisplayName))
					{
						return item.IsIncluded;
					}
				}
				return sectionItem.IsIncluded;
			}
			return sectionItem.IsIncluded;
		}

		public ICommand IncludeCommand
		{
			get
			{
				if (_includeCommand == null)
				{
					// If IncludedStatus is true, every item is excluded. If it is false or null,
					// every item is included. Example: three items with one included give null, so
					// all three become included.
					_includeCommand = new DelegateCommand(delegate
					{
						bool includedStatusForAllWhenEmpty = IncludedStatus != true;
						_includStatusForAllWhenEmpty = includedStatusForAllWhenEmpty;
						foreach (ICurveFilterSectionItemViewModel filterSectionItem in FilterSectionItems ?? Enumerable.Empty<ICurveFilterSectionItemViewModel>())
						{
							filterSectionItem.IsIncluded = includedStatusForAllWhenEmpty;
						}
					});
				}
				return _includeCommand;
			}
		}

		/// <summary>
		/// True when all items are included, false when none are, and null when mixed. With no
		/// items it returns the last value IncludeCommand applied.
		/// </summary>
		public bool? IncludedStatus
		{
			get
			{
				bool allIncluded = true;
				bool noneIncluded = true;
				if (FilterSectionItems != null)
				{
					foreach (ICurveFilterSectionItemViewModel filterSectionItem in FilterSectionItems)
					{
						if (filterSectionItem.IsIncluded)
						{
							noneIncluded = false;
						}
						else
						{
							allIncluded = false;
						}
					}
				}
				if (FilterSectionItems?.Count > 0)
				{
					if (allIncluded)
					{
						return true;
					}
					if (noneIncluded)
					{
						return false;
					}
					return null;
				}
				return _includStatusForAllWhenEmpty;
			}
		}

		public bool IsExpanded { get; set; }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public ObservableCollection<object> SelectedItems
		{
			get
			{
				return _selectedItems;
			}
			set
			{
				if (_selectedItems != value)
				{
					_selectedItems = value;
					RaisePropertyChanged(() => SelectedItems);
				}
			}
		}

		public void UpdateGuiIncludedStatus()
		{
			RaisePropertyChanged(() => IncludedStatus);
		}

		/// <summary>
		/// When the changed item is one of several selected items, its flag is copied to the other
		/// selected ones, so toggling one checkbox in a multi-selection sets them all.
		/// </summary>
		private void OnCurveFilterSectionItemViewModelPropertyChanged(ICurveFilterSectionItemViewModel vm)
		{
			if (SelectedItems != null && SelectedItems.Count > 1 && IsItemIncludedInSelectedItems(vm))
			{
				foreach (object selectedItem in SelectedItems)
				{
					if (selectedItem != vm)
					{
						((CurveFilterSectionItemViewModel)selectedItem).IsIncluded = vm.IsIncluded;
					}
				}
			}
			RaisePropertyChanged(() => IsBlockingAnyCurves);
			RaiseIncludedStatusChanged();
		}

		private void RaiseIncludedStatusChanged()
		{
			this.IncludedStatusChanged?.Invoke(this, EventArgs.Empty);
			RaisePropertyChanged(() => IncludedStatus);
		}

		private bool IsItemIncludedInSelectedItems(ICurveFilterSectionItemViewModel vm)
		{
			return SelectedItems.Any((object curveFilterSectionItemViewModel) => curveFilterSectionItemViewModel == vm);
		}

		/// <summary>
		/// Removal writes into the history and into Model.FilterSectionItems, so it runs before
		/// both are cleared and the model is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					RemoveFilterSectionItems();
					if (FilterSectionItemHistory != null)
					{
						FilterSectionItemHistory.Clear();
						FilterSectionItemHistory = null;
					}
					if (Model != null)
					{
						Model.Dispose();
						Model = null;
					}
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
