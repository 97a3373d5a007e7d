using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Helpers;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    /// <summary>
    /// Lists the instrument types a method was checked against and drives a tooltip that opens on
    /// command and closes on focus loss.
    /// </summary>
    public class InstrumentTypesCompatibilityViewModel: PropertyChangedNotifier
    {
        private List<InstrumentTypeDisplayViewModel> _instrumentTypeDisplayViewModels;
        private bool _isToolTipOpen;

        public List<InstrumentTypeDisplayViewModel> InstrumentTypeDisplayViewModels
        {
            get => _instrumentTypeDisplayViewModels;
            set
            {
                _instrumentTypeDisplayViewModels = value;
                RaisePropertyChanged(()=> InstrumentTypeDisplayViewModels);
                // HaveMultipleInstrumentTypes is derived from this list, so its change is raised
                // here too; a null list makes that getter throw.
                RaisePropertyChanged(()=> HaveMultipleInstrumentTypes);
            }
        }

        public bool HaveMultipleInstrumentTypes => InstrumentTypeDisplayViewModels.Count > 1;

        public ICommand ShowToolTip { get; private set; }
        public DelegateCommand LostFocus { get; private set; }


        public void ToogleToolTipView()
        {
            // The setter raises no notification of its own, so each change to IsToolTipOpen is
            // raised by hand after assigning it.
            IsToolTipOpen = true;
            RaisePropertyChanged(()=> IsToolTipOpen);
        }

        public void LostFocusItem()
        {
            // The view is told the tooltip is closed, then the field is set back to true without a
            // notification, so the next ShowToolTip assignment of true still has a closed view to
            // reopen.
            IsToolTipOpen = false;
            RaisePropertyChanged(()=> IsToolTipOpen);
            _isToolTipOpen = true;
        }



        public bool IsToolTipOpen
        {
            get { return _isToolTipOpen; }
            set { _isToolTipOpen = value; }
        }


        public InstrumentTypesCompatibilityViewModel(List<InstrumentTypeDisplayViewModel> instrumentTypeDisplayViewModels)
        {
            InstrumentTypeDisplayViewModels = instrumentTypeDisplayViewModels;
            // Starts as true with no notification raised.
            _isToolTipOpen = true;
            ShowToolTip = new DelegateCommand(ToogleToolTipView);
            LostFocus = new DelegateCommand(LostFocusItem);
        }


    }

    public class InstrumentTypeDisplayViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// This gets the name of the System type e.g. 8K
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gett the well color, If the count is 0 it means there are no errors   
        /// and is compliant with the current method else it assigns the incompatible wells color to it.
        /// </summary>
        public Brush WellColor => Errors.Count == 0 ? ResourceFinder.GetBrush("CompabilityIconBackground") : ResourceFinder.GetBrush("InCompabilityIconBackground");

        /// <summary>
        /// Gets the compatibility status
        /// </summary>
        public bool IsCompatible => Errors.Count == 0;

        /// <summary>
        /// Gets an array of strings containing the error description messages
        /// </summary>
        public List<string> Errors { get; set; }

        /// <summary>
        /// Gets all the error reasons formatted into a string
        /// </summary>
        public string GetErrors
        {
            get
            {
                if (!Errors.Any())
                {
                    return "Method is compatible";
                }
                else
                {
                    // For example, a type named "8K" with two errors gives "8K does not support",
                    // then one bulleted line per error.
                    return Name + " does not support" + System.Environment.NewLine + string.Join(System.Environment.NewLine, Errors.Select(s => "●   " + s));
                }
            }
        }
     
        public InstrumentTypeDisplayViewModel(string name)
        {
            Name = name;
            // Starts empty, so a new instance reads as compatible until errors are added.
            Errors = new List<string>();
        }
    }
}
