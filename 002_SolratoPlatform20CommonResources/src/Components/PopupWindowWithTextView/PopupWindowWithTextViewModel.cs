/*
 * Holds the state of a popup that shows a header text and up to two optional buttons, OK and
 * Cancel. The visibility, captions and click handlers of the buttons are set by constructor
 * arguments. Each button is bound through a DelegateCommand that calls its handler only if one was
 * given, so the command exists even when the button has no action. Placement, header, captions and
 * open state raise property notifications only when their value actually changes.
 */
using System.Windows.Controls.Primitives;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView
{
    public class PopupWindowWithTextViewModel : ValidatingViewModel
    {
        private PlacementMode _placement;
        private string _headerText;
        private bool _isOpen;

        private readonly DelegateCommand _okButtonCommand;
        public delegate void OkButtonHandler(); 
        private string _okButtonText;
        private bool _okButtonVisible;


        private readonly DelegateCommand _cancelButtonCommand;
        public delegate void CancelButtonHandler();  
        private string _cancelButtonText;
        private bool _cancelButtonVisible;

        private OkButtonHandler _handleOk;
        private CancelButtonHandler _handleCancel;


        /// <summary>
        /// Every argument is optional: with none given, the popup is placed to the right and both
        /// buttons are hidden, have no caption and do nothing when invoked.
        /// </summary>
        public PopupWindowWithTextViewModel(PlacementMode placementMode = PlacementMode.Right, bool okButtonVisible = false, string buttonName = null, OkButtonHandler buttonHandler = null,
                                                                        bool showCancelButton = false, string cancelButtonName = null, CancelButtonHandler cancelButtonHandler = null)
        {
           

            Placement = placementMode;
            // The backing field already starts as false, so the setter returns early here and
            // raises no notification.
            IsOpen    = false;
           
            // Set configurable buttons data
            _okButtonText    = buttonName;
            _okButtonVisible = okButtonVisible;
            _okButtonCommand = new DelegateCommand(HandleOk);
            _handleOk        = buttonHandler;


            _cancelButtonText    = cancelButtonName;
            _cancelButtonVisible = showCancelButton;
            _cancelButtonCommand = new DelegateCommand(HandleCancel);
            _handleCancel        = cancelButtonHandler;

            // The fields above were assigned directly, not through setters, so these two calls are
            // the only notifications raised for the OK button here. The Cancel button's caption
            // and visibility raise none.
            RaisePropertyChanged(() => OkButtonVisible);
            RaisePropertyChanged(() => OkButtonText);
        }

        /// <summary>
        /// Read-only once constructed, so the OK button's visibility cannot be changed later.
        /// </summary>
        public bool OkButtonVisible
        {
            get
            {
                return _okButtonVisible;
            }
        }
        public string OkButtonText
        {
            get
            {
                return _okButtonText;
            }
            set
            {
                if (_okButtonText == value)
                {
                    return;
                }
                _okButtonText = value;
                RaisePropertyChanged(() => OkButtonText);
            }
        }

        public DelegateCommand OkButtonCommand
        {
            get
            {
                return _okButtonCommand;
            }
        }
        /// <summary>
        /// Public, so it can also be called directly; it does nothing when no OK handler was passed
        /// to the constructor.
        /// </summary>
        public void HandleOk()
        {
            if (_handleOk != null)
            {
                _handleOk();
            }
        }


        /// <summary>
        /// Like OkButtonVisible, this is fixed by the constructor's showCancelButton argument.
        /// </summary>
        public bool CancelButtonVisible
        {
            get
            {
                return _cancelButtonVisible;
            }
        }
        public string CancelButtonText
        {
            get
            {
                return _cancelButtonText;
            }
            set
            {
                if (_cancelButtonText == value)
                {
                    return;
                }
                _cancelButtonText = value;
                RaisePropertyChanged(() => CancelButtonText);
            }
        }

        public DelegateCommand CancelButtonCommand
        {
            get
            {
                return _cancelButtonCommand;
            }
        }
        /// <summary>
        /// Does nothing when no Cancel handler was given.
        /// </summary>
        public void HandleCancel()
        {
            if (_handleCancel != null)
            {
                _handleCancel();
            }
        }



        public PlacementMode Placement
        {
            get
            {
                return _placement;
            }
            set
            {
                if (_placement == value)
                {
                    return;
                }
                _placement = value;
                RaisePropertyChanged(() => Placement);
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned.
        /// </summary>
        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                if (_headerText == value)
                {
                    return;
                }
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (_isOpen == value)
                {
                    return;
                }
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


    }
}
