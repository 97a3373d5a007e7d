/*
 * A pager that splits a number of items into numbered pages of a fixed size and tracks the
 * selected page. It builds one PageViewModel per page, each holding a callback to OnPageSelected.
 * It exposes at most five of those pages at a time, as a window around the selection. The first,
 * previous, next and last commands are enabled or disabled from the selected page number, and each
 * selection change driven by the user raises PageSelectionChanged. Changing the item count, the
 * item ids or the page size rebuilds all pages, optionally keeping the old page number, clamped to
 * the new range.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

#endregion

namespace Solrato.Platform20.Common.Resources.Components.Pagination
{
    public class PaginationViewModel : ValidatingViewModel
    {
        #region *** Fields ***

        private readonly DelegateCommand _firstPageCommand;
        private readonly DelegateCommand _lastPageCommand;
        private readonly DelegateCommand _previousPageCommand;
        private readonly DelegateCommand _nextPageCommand;
        /// <summary>
        /// One entry per page, with page N at index N-1. Rebuilt from scratch by every ResetPages
        /// call.
        /// </summary>
        private PageViewModel[] _allPages;
        private bool _disposed;
        /// <summary>
        /// Only the pages currently shown, at most five unless there are fewer than six pages in
        /// total.
        /// </summary>
        private ObservableCollection<PageViewModel> _pages;
        /// <summary>
        /// int.MaxValue is treated as no paging: ResetPages then creates exactly one page.
        /// </summary>
        private int _pageSize = int.MaxValue;
        private PageViewModel _selectedPage;
        private int _totalNumberOfItems;
        /// <summary>
        /// Set only by SetTotalItems. GetPageNumberOfItem needs it and throws while it is null.
        /// </summary>
        private IReadOnlyCollection<Guid> _totalItemIds;

        #endregion

        #region *** Events ***

        public event EventHandler PageSelectionChanged;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Keeps exactly one page flagged IsSelected when a page is given. Every change also raises
        /// the item range properties and re-evaluates all four navigation commands.
        /// </summary>
        private PageViewModel SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                if (_selectedPage == value)
                {
                    return;
                }

                if (value != null)
                {
                    foreach (
                        PageViewModel pageViewModel in _allPages.Where(pageViewModel => value != pageViewModel))
                    {
                        pageViewModel.IsSelected = false;
                    }
                }

                _selectedPage = value;

                if (_selectedPage != null)
                {
                    _selectedPage.IsSelected = true;
                }

                RaisePropertyChanged(() => SelectedPage);
                RaisePropertyChanged(() => FirstItemOnPageIndex);
                RaisePropertyChanged(() => LastItemOnPageIndex);

                _previousPageCommand.RaiseCanExecuteChanged();
                _nextPageCommand.RaiseCanExecuteChanged();
                _firstPageCommand.RaiseCanExecuteChanged();
                _lastPageCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Also raises IsItemsPresent, which is derived from this value.
        /// </summary>
        public int TotalNumberOfItems
        {
            get { return _totalNumberOfItems; }
            private set
            {
                if (_totalNumberOfItems == value)
                {
                    return;
                }

                _totalNumberOfItems = value;
                RaisePropertyChanged(() => TotalNumberOfItems);
                RaisePropertyChanged(() => IsItemsPresent);
            }
        }

        public ICommand FirstPageCommand
        {
            get { return _firstPageCommand; }
        }

        public ICommand LastPageCommand
        {
            get { return _lastPageCommand; }
        }

        public ICommand PreviousPageCommand
        {
            get { return _previousPageCommand; }
        }

        public ICommand NextPageCommand
        {
            get { return _nextPageCommand; }
        }

        /// <summary>
        /// One-based index of the first item on the page. For example, page 3 with PageSize 10
        /// gives (3-1)*10+1 = 21.
        /// </summary>
        public int FirstItemOnPageIndex =>
            SelectedPage != null ? (SelectedPage.PageNumber - 1) * PageSize + 1 : 0;

        /// <summary>
        /// Capped by the item count. For example, page 3 with PageSize 10 and 25 items gives
        /// Math.Min(30, 25) = 25.
        /// </summary>
        public int LastItemOnPageIndex =>
            SelectedPage != null ? Math.Min(SelectedPage.PageNumber * PageSize, TotalNumberOfItems) : 0;

        public ObservableCollection<PageViewModel> Pages
        {
            get { return _pages; }

            // Compares by reference. RefreshShownPages always builds a new collection, so every
            // refresh raises the change event.
            private set
            {
                if (value == Pages)
                {
                    return;
                }

                _pages = value;
                RaisePropertyChanged(() => Pages);
            }
        }

        public int ShownPage => SelectedPage?.PageNumber ?? 0;

        public int PageSize
        {
            get { return _pageSize; }
            private set
            {
                if (_pageSize == value)
                {
                    return;
                }
                _pageSize = value;
                RaisePropertyChanged(() => PageSize);
            }
        }

        public bool IsItemsPresent => TotalNumberOfItems > 0;

        #endregion

        #region *** Ctors ***

        /// <summary>
        /// The fields are assigned directly, so no change events fire before pages exist.
        /// ResetPages(false) then builds the pages and selects the first one.
        /// </summary>
        public PaginationViewModel(int itemsOnEachPage, int totalNumberOfItems)
        {
            _previousPageCommand = new DelegateCommand(
                GoToPreviousCommand,
                CheckGoToPreviousCommand);

            _nextPageCommand = new DelegateCommand(
                GoToNextCommand,
                CheckGoToNextCommand);

            _firstPageCommand = new DelegateCommand(
                GoToFirstCommand,
                CheckGoToFirstCommand);

            _lastPageCommand = new DelegateCommand(
                GoToLastCommand,
                CheckGoToLastCommand);

            _pageSize = itemsOnEachPage;
            _totalNumberOfItems = totalNumberOfItems;
            ResetPages(false);
        }

        /// <summary>
        /// No pages exist until one of the Set methods is called. All four commands report false
        /// while SelectedPage is null.
        /// </summary>
        public PaginationViewModel()
        {
            _previousPageCommand = new DelegateCommand(
                GoToPreviousCommand,
                CheckGoToPreviousCommand);

            _nextPageCommand = new DelegateCommand(
                GoToNextCommand,
                CheckGoToNextCommand);

            _firstPageCommand = new DelegateCommand(
                GoToFirstCommand,
                CheckGoToFirstCommand);

            _lastPageCommand = new DelegateCommand(
                GoToLastCommand,
                CheckGoToLastCommand);
        }

        #endregion

        #region *** Methods ***

        /// <summary>
        /// Keeps the ids so SelectPageOfItem and GetPageNumberOfItem can find an item's page. The
        /// count drives the page rebuild.
        /// </summary>
        public void SetTotalItems(IReadOnlyCollection<Guid> totalItemIds, bool tryKeepCurrentPageSelection)
        {
            _totalItemIds = totalItemIds;
            SetTotalNumberOfItems(totalItemIds.Count, tryKeepCurrentPageSelection);
        }

        public void SetTotalNumberOfItems(int numberOfItems, bool tryKeepCurrentPageSelection)
        {
            TotalNumberOfItems = numberOfItems;
            ResetPages(tryKeepCurrentPageSelection);
        }

        /// <summary>
        /// This is the only setter that validates its input, because a size below 1 would break the
        /// page count division and the page lookup.
        /// </summary>
        public void SetPageSize(int pageSize, bool tryKeepCurrentPageSelection)
        {
            if (pageSize < 1)
            {
                throw new ArgumentException("PageSize cannot be less than 1");
            }

            PageSize = pageSize;
            ResetPages(tryKeepCurrentPageSelection);
        }

        public void SelectPage(int pageNumber)
        {
            PageViewModel page = GetPageFromPageNumber(pageNumber);
            OnPageSelected(page);
        }

        /// <summary>
        /// Does nothing when the id is not in the list or its page is already shown. It throws when
        /// no ids were set.
        /// </summary>
        public void SelectPageOfItem(Guid itemId)
        {
            int pageNumber = GetPageNumberOfItem(itemId);
            if (pageNumber == -1)
            {
                return;
            }

            if (pageNumber != ShownPage)
            {
                SelectPage(pageNumber);
            }
        }

        public int GetPageNumberOfItem(Guid itemId)
        {
            if (_totalItemIds == null)
            {
                throw new InvalidOperationException("The total items must first be set.");
            }
            // The list is copied on each call so IndexOf can be used, which costs linear time per
            // lookup.
            var indexOfItem = _totalItemIds.ToList().IndexOf(itemId);

            if (indexOfItem == -1)
            {
                return indexOfItem;
            }

            // Zero-based index to one-based page. For example, index 25 with PageSize 10 gives
            // 25/10+1 = 3.
            return (indexOfItem / PageSize) + 1;
        }

        private void ResetPages(bool tryKeepCurrentPageSelection)
        {
            // Ceiling division. For example, 25 items with size 10 gives (25+9)/10 = 3 pages, and
            // 0 items gives 0 pages. int.MaxValue is special-cased because adding to it would
            // overflow; it yields one page even with no items.
            int newNumberOfPages = PageSize == int.MaxValue
                ? 1
                : ((TotalNumberOfItems + PageSize - 1) / PageSize);

            // Stays 0 when nothing should be kept, and the clamped lookup then turns 0 into page
            // 1.
            int oldSelectedPageNumber = 0;

            if (tryKeepCurrentPageSelection && SelectedPage != null)
            {
                oldSelectedPageNumber = SelectedPage.PageNumber;
            }

            CleanUpAllPages();
            _allPages = new PageViewModel[newNumberOfPages];

            for (int index = 1; index <= newNumberOfPages; index++)
            {
                var page = new PageViewModel(index, OnPageSelected);
                _allPages[index - 1] = page;
            }

            // With no pages the selection is cleared and Pages becomes an empty collection.
            if (newNumberOfPages < 1)
            {
                SelectedPage = null;
                RefreshShownPages();
            }
            else
            {
                // The kept page number is clamped, so page 5 of a list shrunk to 3 pages selects
                // page 3. The rebuild itself does not raise PageSelectionChanged.
                SelectedPage = tryKeepCurrentPageSelection ? GetPageFromPageNumber(oldSelectedPageNumber) : _allPages[0];
                RefreshShownPages();
            }
        }

        /// <summary>
        /// Clamps to the valid range: numbers of 0 or below give the first page and numbers above
        /// the count give the last page.
        /// </summary>
        private PageViewModel GetPageFromPageNumber(int pageNumber)
        {
            return pageNumber > _allPages.Length
                ? _allPages[_allPages.Length - 1]
                : _allPages[Math.Max(0, pageNumber - 1)];
        }

        /// <summary>
        /// Disposes every page before the array is replaced, so no old PageViewModel is left
        /// undisposed.
        /// </summary>
        private void CleanUpAllPages()
        {
            if (_allPages == null)
            {
                return;
            }

            foreach (PageViewModel pageViewModel in _allPages)
            {
                pageViewModel.Dispose();
            }

            _allPages = null;
        }

        /// <summary>
        /// Reached from a page's callback and from SelectPage, and reads SelectedPage.PageNumber,
        /// so a page must already be selected. The event fires only when the page number changes,
        /// but the shown pages are always refreshed.
        /// </summary>
        private void OnPageSelected(PageViewModel page)
        {
            bool isNewPageSelected = SelectedPage.PageNumber != page.PageNumber;

            SelectedPage = page;
            RefreshShownPages();

            if (isNewPageSelected)
            {
                OnPageSelectionChanged();
            }
        }

        private bool CheckGoToFirstCommand()
        {
            return SelectedPage != null ? SelectedPage.PageNumber > 1 : false;
        }

        /// <summary>
        /// Unlike OnPageSelected, each navigation command raises PageSelectionChanged without
        /// comparing page numbers. Their CanExecute checks keep them from running on the current
        /// page.
        /// </summary>
        private void GoToFirstCommand()
        {
            SelectedPage = _allPages[0];
            RefreshShownPages();
            OnPageSelectionChanged();
        }

        private bool CheckGoToLastCommand()
        {
            return SelectedPage != null ? SelectedPage.PageNumber < _allPages.Length : false;
        }

        private void GoToLastCommand()
        {
            SelectedPage = _allPages[_allPages.Length - 1];
            RefreshShownPages();
            OnPageSelectionChanged();
        }

        private bool CheckGoToPreviousCommand()
        {
            return SelectedPage != null ? SelectedPage.PageNumber > 1 : false;
        }

        private void GoToPreviousCommand()
        {
            // PageNumber-2 is the zero-based index of the previous page. For example, page 4 gives
            // index 2, which is page 3.
            SelectedPage = _allPages[SelectedPage.PageNumber - 2];
            RefreshShownPages();
            OnPageSelectionChanged();
        }

        private bool CheckGoToNextCommand()
        {
            return SelectedPage != null ? SelectedPage.PageNumber < _allPages.Length : false;
        }

        private void GoToNextCommand()
        {
            // A page's number equals the zero-based index of the next page. For example, page 4
            // gives index 4, which is page 5.
            SelectedPage = _allPages[SelectedPage.PageNumber];
            RefreshShownPages();
            OnPageSelectionChanged();
        }

        /// <summary>
        /// Shows a window of five pages that centres the selection when it can. For example, with
        /// 10 pages: page 5 starts at index 2 and shows pages 3 to 7; page 10 starts at 7, is
        /// pulled back by 2 to 5 and shows pages 6 to 10; page 9 is pulled back by 1 and also shows
        /// 6 to 10; page 1 starts at -2, is clamped to 0 and shows 1 to 5.
        /// </summary>
        private void RefreshShownPages()
        {
            BusyMouseCursor.Show();

            var shownPages = new ObservableCollection<PageViewModel>();

            if (SelectedPage != null)
            {
                // With five or fewer pages every page is shown, and the early return skips the
                // window logic.
                if (_allPages.Length < 6)
                {
                    Pages = new ObservableCollection<PageViewModel>(_allPages.ToList());
                    return;
                }

                int pagePositionToShow = SelectedPage.PageNumber - 3;

                if (pagePositionToShow + 4 > _allPages.Length)
                {
                    pagePositionToShow -= 2;
                }
                else if (pagePositionToShow + 5 > _allPages.Length)
                {
                    pagePositionToShow--;
                }

                if (pagePositionToShow < 0)
                {
                    pagePositionToShow = 0;
                }

                int maxPagePositionToShow = Math.Min(pagePositionToShow + 5, _allPages.Length);

                for (int shownPagePosition = pagePositionToShow;
                    shownPagePosition < maxPagePositionToShow;
                    shownPagePosition++)
                {
                    shownPages.Add(_allPages[shownPagePosition]);
                }
            }

            Pages = shownPages;
        }

        protected virtual void OnPageSelectionChanged()
        {
            PageSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region *** Dispose ***

        /// <summary>
        /// Disposes the pages only on explicit disposal. _disposed keeps a second call from
        /// touching the pages again, but the base class is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    CleanUpAllPages();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
