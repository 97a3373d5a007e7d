/*
 * Wraps one Chip entity as a selectable row in the existing-chip list. Its display strings fall
 * back to empty text when the chip or a field is null, and its dates are shown in local time using
 * the current culture. Setting IsSelected raises IsSelectedChanged before PropertyChanged; the
 * list view model uses that event to keep a single selection and to load the chip's details.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    /// <summary>
    /// A row view model over a single Chip, constructed once per chip on each page load.
    /// </summary>
    public class ChangeChipToolExistingChipViewModel : ValidatingViewModel
    {
        private Chip _chip;

        private bool _isSelected;
        private bool _isDisposed;

        public event EventHandler IsSelectedChanged;

        public ChangeChipToolExistingChipViewModel(Chip chip)
        {
            _chip = chip;

        }

        /// <summary>
        /// Assigning the current value returns early, so IsSelectedChanged fires only on a real
        /// change.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaiseIsSelectedChanged();
            }
        }

        /// <summary>
        /// Order is the plain event first, so the owning list can react to the selection before
        /// bindings see the new IsSelected value.
        /// </summary>
        private void RaiseIsSelectedChanged()
        {
            IsSelectedChanged?.Invoke(this, EventArgs.Empty);

            RaisePropertyChanged(() => IsSelected);
        }

        /// <summary>
        /// Guid.Empty when there is no chip; the dock request passes this id as given.
        /// </summary>
        public Guid ChipId
        {
            get
            {
                if (_chip != null)
                {
                    return _chip.ChipId;
                }

                return Guid.Empty;
            }
        }

        public string ChipType
        {
            get
            {
                if (_chip != null && _chip.ChipType != null)
                {
                    return _chip.ChipType;
                }

                return string.Empty;
            }
        }

        public string ChipName
        {
            get
            {
                if (_chip != null && _chip.Name != null)
                {
                    return _chip.Name;
                }

                return string.Empty;
            }
        }

        public string ChipLotNumber
        {
            get
            {
                if (_chip != null && _chip.LotNumber != null)
                {
                    return _chip.LotNumber;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Converts the stored first dock time to local time before formatting. For example, a chip
        /// with no wrapped entity shows an empty string here.
        /// </summary>
        public string ChipFirstDocked
        {
            get
            {
                if (_chip != null)
                {
                    return _chip.FirstDockDate.LocalDateTime.ToString(CultureInfo.CurrentCulture);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Empty both when the chip is missing and when LastUseDate has no value, meaning the chip
        /// was never used.
        /// </summary>
        public string ChipLastUsed
        {
            get
            {
                if (_chip != null)
                {
                    if (_chip.LastUseDate.HasValue)
                    {
                        return _chip.LastUseDate.Value.LocalDateTime.ToString(CultureInfo.CurrentCulture);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Only an exact match of the comment text produces the imported marker; any other comment,
        /// or none, gives an empty string.
        /// </summary>
        public string ChipImported
        {
            get
            {
                if (_chip != null && _chip.Comments != null && (_chip.Comments == "Created from import"))
                    return "(From imported run)";
                return string.Empty;
            }
        }

        /// <summary>
        /// The row owns no other disposables, so disposal only records the flag before delegating
        /// to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
