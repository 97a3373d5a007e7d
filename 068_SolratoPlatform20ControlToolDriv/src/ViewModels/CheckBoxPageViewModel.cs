using System.Collections.ObjectModel;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for the CheckBox Page
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CheckBoxPageViewModel : PageBaseViewModel
    {
        private readonly ObservableCollection<CheckBoxViewModel> _checkBoxList;
        private bool _disposed;

        #region Constructors

        // This constructor is implicitly called by MEF DI from the ToolDriverViewModel constructor
        /// <summary>
        /// Instantiates an instance of this ViewModel.
        /// </summary>
        /// <param name="model">The model used for the ViewModel</param>
        /// <param name="controlSoftware">The <see cref="IControlSoftware"/> instance</param>
        [ImportingConstructor]
        public CheckBoxPageViewModel(CheckBoxPage model, IControlSoftware controlSoftware)
            : base(model, controlSoftware)
        {
            // The logger is set first because Initialize logs through it.
            Logger = LogManager.Instance.GetLogger(GetType());
            Logger.Debug("Entering CheckBoxPageViewModel Constructor");

            // The list must exist before Initialize adds the child view models.
            _checkBoxList = new ObservableCollection<CheckBoxViewModel>();
            Type = "CHECKBOXLIST";
            Initialize();
            
            Logger.Debug("Exiting CheckBoxPageViewModel Constructor");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Fires when check box state has changed
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets or sets the callback to update state in the step view model.
        /// </summary>
        public IUpdateStateCallback UpdateStateCallback { get; set; }

        /// <summary>
        /// Getter and setter for the CheckBoxPage Model
        /// </summary>
        public new CheckBoxPage Model
        {
            get { return base.Model as CheckBoxPage; }
            set { base.Model = value; }
        }

        /// <summary>
        /// The list of check boxes to display on this page.
        /// </summary>
        public ObservableCollection<CheckBoxViewModel> CheckBoxList
        {
            get { return _checkBoxList; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Logger for this instance
        /// </summary>
        private ILogger Logger { get; }

        #endregion

        #region Methods
        /// <summary>
        /// Initialize the check box page.
        /// </summary>
        private void Initialize()
        {
            Logger.Debug("Entering Initialize");
            
            // For each CheckBox in the CheckBoxPage's CheckOptionList, make a new CheckBoxViewModel and add it to the CheckBoxList.
            foreach (var b in Model.CheckOptionList)
            {
                var cbvm = new CheckBoxViewModel();
                cbvm.Initialize(b);
                // Subscribed here and removed in ClearCheckBoxViewModels, so children do not keep
                // this page alive after Dispose.
                cbvm.StateChanged += OnStateChanged;
                CheckBoxList.Add(cbvm);
            }
            Logger.Debug("Exiting Initialize");
        }

        /// <summary>
        /// An event handler that gets called when a CheckBox state changes.  It updates the runtime predictions of the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStateChanged(object sender, EventArgs e)
        {
            var checkboxviewmodel = (CheckBoxViewModel) sender;
            var checkbox = checkboxviewmodel.CheckOption;
            // The step is notified before the runtime totals change, so anything it reads during
            // the callback still reflects the old estimate.
            UpdateStateCallback?.UpdateState(this);

            if (checkboxviewmodel.State) // It now became checked
            {
                foreach (var exp in checkbox.ExperimentList)
                {
                    // The key is the page name plus the experiment name, so equal experiment names
                    // on different pages stay apart. RemoveExperiment must build the same key.
                    Model.RuntimePredictor.TimeOfAllSteps.AddExperiment(Model.Name + exp.Name, exp.Time);
                }
            }
            else // Was checked now unchecked
            {
                foreach (var exp in checkbox.ExperimentList)
                {
                    Model.RuntimePredictor.TimeOfAllSteps.RemoveExperiment(Model.Name + exp.Name);
                }
            }

            // Runs after the experiment set has changed, so the buffer estimates include the new
            // totals.
            UpdateBufferRuntimeEstimates();

            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clear the check box view models
        /// </summary>
        private void ClearCheckBoxViewModels()
        {
            // An empty list returns early; the list is never null after the constructor.
            if (CheckBoxList == null || CheckBoxList.Count == 0)
            {
                return;
            }

            foreach (var checkBoxVm in CheckBoxList)
            {
                checkBoxVm.StateChanged -= OnStateChanged;
                // Unsubscribing before disposal stops a late state change from reaching this page.
                checkBoxVm.Dispose();
            }

            CheckBoxList.Clear();
        }

        /// <summary>
        /// Disposes of resources held by this instance.
        /// </summary>
        /// <param name="disposing">Indicates that explicit disposing is requested when true.</param>
        protected override void Dispose(Boolean disposing)
        {
            // The guard keeps children from being cleared twice, but the base Dispose still runs
            // on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // dispose of child view model pages.
                    ClearCheckBoxViewModels();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
