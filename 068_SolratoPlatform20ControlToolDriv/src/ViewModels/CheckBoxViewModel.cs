using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ToolDriver.Models;
using System;
using System.ComponentModel.Composition;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for a single check box of the CheckBox Page
    /// </summary>
    public class CheckBoxViewModel : ValidatingViewModel
    {
        #region Fields
        private readonly ILogger _logger;
        private CheckBox _checkOption;

        #endregion 

        #region Constructors
        /// <summary>
        /// Instantiates an instance of this ViewModel.
        /// </summary>
        [ImportingConstructor]
        public CheckBoxViewModel()
        {
            // Logging needs the logger, so it is created first. Initialize must be called before
            // any property is read, because every getter dereferences the check option.
            _logger = LogManager.Instance.GetLogger(GetType());
            _logger.Debug("Entering CheckBoxViewModel Constructor");
            _logger.Debug("Entering Constructor");
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the CheckOption object.
        /// </summary>
        /// <value>The <see cref="CheckBox" /> instance of this class.</value>
        public CheckBox CheckOption => _checkOption;

        #endregion

        #region Events

        /// <summary>
        /// Subscribe to this event handler to be told when this instance's state has changed.
        /// </summary>
        public event EventHandler StateChanged;

        #endregion

        #region Methods
        /// <summary>
        /// Initialize the check box.
        /// </summary>
        /// <param name="checkBox">The CheckBox object to initialize</param>
        public void Initialize(CheckBox checkBox)
        {
            _logger.Debug("Entering Initialize");

            // A null check option is rejected here, since later property access would otherwise
            // fail.
            if (checkBox == null) 
            {
                throw new ArgumentNullException(nameof(checkBox));
            }

            _checkOption = checkBox;
            _logger.Debug("Exiting Initialize");
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the tooltip
        /// </summary>
        public String Tooltip
        {
            get { return _checkOption.Tooltip; }

            set 
            { 
                _checkOption.Tooltip = value;
                RaisePropertyChanged(() => Tooltip);
            }
        }

        /// <summary>
        /// Gets/sets the title
        /// </summary>
        public String Title
        {
            get { return _checkOption.Title; }
            set 
            { 
                _checkOption.Title = value;
                RaisePropertyChanged(()=>Title);
            }
        }

        /// <summary>
        /// Gets/sets the state of the checkbox.  If it is changed, it will fire the <see cref="StateChanged"/> event.
        /// </summary>
        public Boolean State
        {
            get { return _checkOption.State; }
            // Every set raises StateChanged, even with an unchanged value. The page then adds or
            // removes experiments again, so repeated sets repeat that work.
            set 
            { 
                _checkOption.State = value;
                RaisePropertyChanged(() => State);
                RaiseStateChangedEvent();
            }
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// A method for firing the state change event.
        /// </summary>
        private void RaiseStateChangedEvent()
        {
            if (StateChanged != null)
            {
                StateChanged( this, EventArgs.Empty );
            }
        }
        #endregion
    }
}
