/*
 * Wraps a PaginationViewModel with a fixed set of page-size choices and passes its page changes on
 * to this panel's own listeners. Choosing a page size sends the size to the inner model and raises
 * PageSelectionChanged. Page changes made inside the inner model come back through its event and
 * are raised again with this panel as sender. Item totals and page lookup by item id go straight
 * through to the inner model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.Pagination
{
    /// <summary>
    /// This ViewModel has knowledge if the total number of items and enables one to select the page.
    /// It does not hold information on which items are displayed on the selected page
    /// </summary>
    public class PaginationPanelViewModel : ValidatingViewModel
    {
        private PageSizeChoiceViewModel _selectedChoice;
        public event EventHandler PageSelectionChanged;

        public PageSizeChoiceViewModel SelectedChoice
        {
            get { return _selectedChoice;}
            set
            {
                if (_selectedChoice == value)
                {
                    return;
                }

                _selectedChoice = value;
                // The inner model is updated before the event is raised, so listeners that read
                // PageSize or ShownPage already see the new size.
                PaginationViewModel.SetPageSize(_selectedChoice.Size, false);
                OnPageSelectionChanged();
            }
        }

        public PaginationViewModel PaginationViewModel { get; }
        public IEnumerable<PageSizeChoiceViewModel> PageSizeChoices { get; }

        public int ShownPage => PaginationViewModel.ShownPage;
        public int PageSize => PaginationViewModel.PageSize;
        public int TotalNumberOfItems => PaginationViewModel.TotalNumberOfItems;

        public PaginationPanelViewModel(int totalNumberOfItems)
        {
            // The choices are 20, 50, 100 and 250, and the first one, 20, is the initial page
            // size.
            PageSizeChoices = new List<PageSizeChoiceViewModel>{new PageSizeChoiceViewModel(20), new PageSizeChoiceViewModel(50), new PageSizeChoiceViewModel(100), new PageSizeChoiceViewModel(250) };
            // The field is set directly instead of through the setter, because the setter calls
            // into PaginationViewModel, which is not created until the next line.
            _selectedChoice = PageSizeChoices.First();

            PaginationViewModel = new PaginationViewModel(SelectedChoice.Size, totalNumberOfItems);
            PaginationViewModel.PageSelectionChanged += PaginationViewModelOnPageSelectionChanged;
        }

        public void SetTotalItems(IReadOnlyCollection<Guid> totalItemIds, bool tryKeepCurrentPageSelection)
        {
            PaginationViewModel.SetTotalItems(totalItemIds, tryKeepCurrentPageSelection);
        }

        public void SetTotalNumberOfItems(int totalCount, bool tryKeepCurrentPageSelection)
        {
            PaginationViewModel.SetTotalNumberOfItems(totalCount, tryKeepCurrentPageSelection);
        }

        public void SelectPageOfItem(Guid itemId)
        {
            PaginationViewModel.SelectPageOfItem(itemId);
        }

        public void Reset()
        {
            // Reset sets the total to zero and does not try to keep the current page.
            SetTotalNumberOfItems(0, false);
        }

        private void PaginationViewModelOnPageSelectionChanged(object sender, EventArgs eventArgs)
        {
            OnPageSelectionChanged();
        }

        protected virtual void OnPageSelectionChanged()
        {
            PageSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
