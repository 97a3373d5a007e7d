/*
 * Models one page button whose page numbers start at 1. When its selection state actually changes,
 * it raises a property notification and then reports itself to a callback given by its owner. The
 * automation id is built from the page number without culture formatting, so page 12 gives
 * "Page12".
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.Pagination
{
    /// <summary>
    /// ViewModel for a Page - Start == 1
    /// </summary>
    public class PageViewModel : ValidatingViewModel
    {
        private PageSelected _selectionCallback;
        private bool _isSelected;

        public int PageNumber  { get; set; }
        public string AutomationId => FormattableString.Invariant($"Page{PageNumber}");

        public bool IsSelected 
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Writing the same value again returns early, so the callback fires only on real
                // changes, and it fires for deselecting as well as selecting.
                if (_isSelected == value)
                {
                    return;
                }
            
                _isSelected = value;

                RaisePropertyChanged(() => IsSelected);

                _selectionCallback(this);
            }
        }

        public PageViewModel(int pageNumber, PageSelected selectionCallback)
        {
            _selectionCallback = selectionCallback;

            PageNumber = pageNumber;
        }

        protected override void Dispose(bool disposing)
        {
            _selectionCallback = null;
            base.Dispose(disposing);
        }
    }
}
