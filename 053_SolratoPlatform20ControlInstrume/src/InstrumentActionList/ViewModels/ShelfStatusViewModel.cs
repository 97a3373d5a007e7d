/*
 * Holds the display state of one shelf: its number, status and plate usage. Each setter raises a
 * property change only when the value actually changes. ShelfStatusPresentationString has no
 * backing field; it maps the current status to user-facing text.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    public class ShelfStatusViewModel : PropertyChangedNotifier
    {
        #region - - -  MEMBERS  - - - 

        private string _number;

        private ShelfStatus _shelfStatus;

        private PlateUsage _plateUsage;

        #endregion

        #region - - -  PUBLIC INTERFACE  - - - 

        public string Number
        {
            get { return _number; }
            set
            {
                // Equal values return early, so assigning the same number again raises no event.
                if (_number == value)
                    return;

                _number = value;
                RaisePropertyChanged(() => Number);
            }
        }

        public ShelfStatus ShelfStatus
        {
            get { return _shelfStatus; }
            set
            {
                if (_shelfStatus == value)
                    return;

                _shelfStatus = value;
                RaisePropertyChanged(() => ShelfStatus);
                RaisePropertyChanged(() => ShelfStatusPresentationString);
            }
        }

        public PlateUsage PlateUsage
        {
            get { return _plateUsage; }
            set
            {
                if (_plateUsage == value)
                    return;

                _plateUsage = value;
                RaisePropertyChanged(() => PlateUsage);
            }
        }

        public string ShelfStatusPresentationString
        {
            get {
                // ShelfStatus raises the change event for this property, so a bound view gets
                // the new text after a status change.
                switch (ShelfStatus)
                {
                    case ShelfStatus.NotUsed:
                        return "Not used";
                    case ShelfStatus.Running:
                        return "Currently running";
                    case ShelfStatus.Used:
                        return "Ready";
                    case ShelfStatus.Reserved:
                        return "Waiting to be used";
                    case ShelfStatus.AlertMedium:
                        return "Alert";
                    case ShelfStatus.AlertHigh:
                        return "Error";
                    // Any status not listed above, including an integer cast to the enum that
                    // matches no member, shows as an empty string.
                    default:
                        return "";
                }
            }
        }

        public ShelfStatusViewModel(String number, ShelfStatus shelfStatus, PlateUsage plateUsage)
        {
            _number = number;
            // Number and plate usage go straight to their fields, but the status goes through the
            // property, which raises events for ShelfStatus and its presentation string. If the
            // given status equals the enum's default value, the setter returns early and nothing
            // is raised.
            ShelfStatus = shelfStatus;
            _plateUsage = plateUsage;
        }
        #endregion
    }
}
