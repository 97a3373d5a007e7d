/*
 * Shared base for immobilization view models in a navigation flow. It keeps the injected services,
 * an ImmobilizationMethodViewModel set by derived classes, and a run state that gates the Save and
 * SaveAs commands. Change detection reloads the method from its stored template definition and
 * compares it with the live method; QueryClosing uses this to offer saving. Save goes through
 * SaveMethod: refresh positioning, save the view model, check template compatibility, then persist
 * through ControlSoftware, rolling the definition back on failure. Prerun generates MDL from the
 * method and runs it on the connected instrument or across the included configurations, reporting
 * problems through DialogService.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text;

    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Resources.Attributes;
    using Solrato.Platform20.Common.Resources.Exceptions;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.Defines;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.Control.MdlGeneration;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Models;

    using KellermanSoftware.CompareNetObjects;
    
    /// <summary>
    /// Base class for immobilization methods
    /// </summary>
    [Export]
    public abstract class ImmobilizationViewModelBase<TModel> : FolderItemNavigationFlowViewModelBase<TModel>
    {
        /// <summary>
        /// Ensures the control service is disposed only once, even when Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Backing field for CurrentRunState; its setter also refreshes command availability.
        /// </summary>
        private RunState _currentRunState;

        protected ImmobilizationViewModelBase(
            TModel model,
            IControlService controlService,
            IMainNavigationControl mainNavigationControl,
            IMdlGenerator mdlGenerator,
            AssayManager assayManager,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            ILogHandler logHandler)
            : base(model, mainNavigationControl)
        {
            // The logger is obtained for the runtime type, so messages from derived classes carry
            // the derived class name.
            Logger = logHandler.GetLogger(GetType());
            DialogService = dialogService;
            AssayManager = assayManager;
            MdlGenerator = mdlGenerator;
            ControlService = controlService;
            Logger.Debug("Entering ImmobilizationViewModelBase Constructor");

            ControlSoftware = controlSoftware;
            Logger.Debug("Exiting ImmobilizationViewModelBase Constructor");
        }

        public IMdlGenerator MdlGenerator { get; }

        /// <summary>
        /// Has a setter so Dispose can null it after disposing it.
        /// </summary>
        protected IControlService ControlService { get; set; }

        private ILogger Logger { get; }

        protected IControlSoftware ControlSoftware { get; private set; }

        /// <summary>
        /// Assigned by derived classes, for example from the Run passed to
        /// ImmobilizationRunViewModel.
        /// </summary>
        protected Run CurrentRun { get; set; }

        /// <summary>
        /// Of the members here, only MethodHasChanges checks this for null. SaveMethod, the prerun
        /// path, the chip properties and IsSpotReused dereference it directly, so derived classes
        /// must assign it before using them.
        /// </summary>
        protected ImmobilizationMethodViewModel ImmobilizationMethodViewModel { get; set; }

        protected IDialogService DialogService { get; }

        protected AssayManager AssayManager { get; }

        /// <summary>
        /// Returns true if the ImmobilizationMethodViewModel differs from a newly created ImmobilizationMethod
        /// </summary>
        /// <returns></returns>
        public bool MethodHasChanges()
        {
            // With no method view model or no model there is nothing to compare. This reports no
            // changes, so QueryClosing closes without asking.
            if (ImmobilizationMethodViewModel == null)
            {
                return false;
            }

            if (ImmobilizationMethodViewModel.ImmobilizationMethodModel == null)
            {
                return false;
            }

            // The comparasion should be done with a reloaded ImmobilizationMethod
            // The reason is that there is data in the Method which is not displayed in the UI
            var templateImmobilizationMethod = PersistHandler.GetImmobilizationMethod(ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.Definition);
            // Members marked with CompareIgnoreAttribute are skipped. The comparison stops after
            // one difference, because only equal versus not equal matters here.
            var compareLogic = new CompareLogic
                {
                    Config =
                        {
                            AttributesToIgnore =
                                {
                                    typeof(CompareIgnoreAttribute)
                                },
                            MaxDifferences = 1
                        }
                };

            // Compares the freshly reloaded template method with the live edited method. Any
            // difference counts as unsaved changes.
            var result = compareLogic.Compare(templateImmobilizationMethod, ImmobilizationMethodViewModel.ImmobilizationMethodModel.Method);
            var equal = result.AreEqual;

            return !equal;
        }

        public override bool QueryClosing()
        {
            if (MethodHasChanges())
            {
                // Save maps to Ok, Don't save to No, and Cancel to Cancel. The flags passed to
                // each button are taken as given.
                switch (DialogService.ShowMessageBox("Unsaved changes exist. Do you want to save changes before closing?", 
                    new[]
                    {
                        new DialogCommandButtonViewModel("_Save", DialogResponse.Ok, false, true), 
                        new DialogCommandButtonViewModel("_Don't save", DialogResponse.No, false, false), 
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false)
                    }, 
                    DialogImage.Question))
                {
                    // Returning false keeps the view open.
                    case DialogResponse.Cancel:
                        return false;
                    case DialogResponse.No:
                        // do not save and close the view
                        break;
                    // Closing proceeds only if the save succeeds. A failed save keeps the view
                    // open with the edits intact.
                    case DialogResponse.Ok:
                        return SaveMethod();
                }
            }

            // Reached when there are no changes or the user chose not to save.
            return true;
        }

        protected override bool CheckSave()
        {
            // Saving is allowed only while the run is Unstarted. CheckSaveAs reuses this rule.
            return CurrentRunState == RunState.Unstarted;
        }

        protected override void Save()
        {
            // The boolean result of SaveMethod is not used at this point.
            SaveMethod();
        }

        /// <summary>
        /// Save the current method 
        /// </summary>
        /// <returns>True if method is successfully saved; otherwise false.</returns>
        protected bool SaveMethod()
        {
            bool saveSucceeded = false;

            // Both refreshes run before ImmobilizationMethodViewModel.Save, so the save works on
            // the refreshed positioning and cycle instances.
            ImmobilizationMethodViewModel.PositioningSettingsViewModel.Refresh();
            ImmobilizationMethodViewModel.RefreshCycleInstancesAndRunPositioning();

            // Store the initial values in case of a failed save of the method
            string initialDefinition = ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.Definition;
            // Definition and DefinitionVersion are captured before Save. They are written back if
            // ControlSoftware.SaveMethod returns false or throws DatabaseUpdateFailedException.
            int initialDefinitionVersion = ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.DefinitionVersion;
            ImmobilizationMethodViewModel.Save();

            // The compatibility check runs after the view-model save. If it fails, the message is
            // shown and false is returned before any persistence is attempted.
            if(!ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler
                .CheckAndUpdateMethodTemplateCompatibility(ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate,
                    ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.Method,
                    out string message))
            {
                DialogService.ShowMessageBoxInfo(message);
                return false;
            }

            MethodTemplate methodTemplate = ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate;

            // A null template skips persistence, and the method returns false.
            if (methodTemplate != null)
            {
                try
                {
                    // On success the tab title takes the template's current name.
                    if (ControlSoftware.SaveMethod(methodTemplate, ControlService))
                    {
                        saveSucceeded = true;
                        DisplayName = methodTemplate.Name;
                    }
                    else
                    {
                        // Persistence reported failure, so the template's definition and version
                        // go back to their pre-save values.
                        ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.Definition =
                            initialDefinition;
                        ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.DefinitionVersion =
                            initialDefinitionVersion;
                    }
                }
                catch (DatabaseUpdateFailedException)
                {
                    ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.Definition =
                        initialDefinition;
                    ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodTemplate.DefinitionVersion =
                        initialDefinitionVersion;
                    // The exception is rethrown after the rollback. The caller sees the failure
                    // while the template keeps its pre-save definition.
                    throw;
                }
            }

            return saveSucceeded;
        }

        protected override bool CheckSaveAs()
        {
            return CheckSave();
        }

        /// <summary>
        /// At this level prerun, MDL display and run-queue commands are always enabled, and Prerun
        /// and AddToRunQueue do nothing. Derived classes can override any of these.
        /// </summary>
        protected override bool CheckPrerun()
        {
            return true;
        }

        protected override void Prerun()
        {
        }

        protected override bool CheckShowMdl()
        {
            return true;
        }

        protected override bool CheckAddToRunQueue()
        {
            return true;
        }

        protected override void AddToRunQueue()
        {
        }

        /// <summary>
        /// Returns true only when a prerun result exists, the too-many-trays flag is clear, and
        /// there are no syntax errors. presentMessageOnSuccess controls only the success dialog.
        /// </summary>
        protected bool PrerunMethod(bool presentMessageOnSuccess, Solrato.Platform20.Control.MethodBuilderModel.ActiveConfigurations activeConfigurations)
        {
            var result = true;
            // The MDL is generated once here because the property regenerates it on every read.
            string mdlString = GetMdlCodeFromMethod;
            Logger.Debug(mdlString);
            var prerunResult = PrerunMdl(mdlString, activeConfigurations);
            // Null occurs when no configuration was prerun, for example when the included list is
            // empty or every configuration was skipped for compatibility errors.
            if (prerunResult == null)
            {
                DialogService.ShowMessageBoxError("No instrument configuration could be used for the method prerun.");
                return false;
            }

            // The tray overflow is checked before syntax errors and ends the method immediately,
            // without listing any syntax errors.
            if(prerunResult.PrerunErrorTypes.HasFlag(MdlPrerunErrorTypes.TooManyTraysHaveBeenUsed))
            {
                DialogService.ShowMessageBoxError("Too many tray positions have been used in the sample hotel.");
                return false;
            }

            var prerunErrors = prerunResult.Errors;
            if (prerunErrors.Count > 0)
            {
                result = false;
                Logger.Debug("Code: " + Environment.NewLine + mdlString);
                StringBuilder errorMessage = new StringBuilder();
                foreach (MdlSyntaxError error in prerunErrors)
                {
                    errorMessage.AppendLine("Line: " + error.LineNumber + " " + error.Message);
                }

                string messageToShow = "Prerun Error" + Environment.NewLine + errorMessage;
                Logger.Error(messageToShow);
                DialogService.ShowMessageBoxInfo(messageToShow);
            }
            else
            {
                // The check avoids building the long debug string when debug logging is off.
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Generated code: " + Environment.NewLine + mdlString);
                }

                if (presentMessageOnSuccess)
                {
                    DialogService.ShowMessageBoxInfo("The method prerun was successful.");
                }
            }

            return result;
        }

        protected MdlMethodData PrerunMdl(string mdlString, Solrato.Platform20.Control.MethodBuilderModel.ActiveConfigurations activeConfigurations)
        {
            // If the instrument is not Online, or its type is not among the active configurations,
            // every included configuration is tried. Otherwise the connected instrument's own
            // configuration is used.
            if(ControlSoftware.Instrument.ConnectionState != ConnectionState.Online || !activeConfigurations.ContainsInstrumentType(ControlSoftware.Instrument.CurrentInstrument.Type))
            {
                return PrerunMdlInAllIncludedConfigurations(mdlString, activeConfigurations);
            }

            return PrerunMdlInConnectedInstrumentConfiguration(mdlString);
        }

        private MdlMethodData PrerunMdlInConnectedInstrumentConfiguration(string mdlString)
        {
            return ControlSoftware.PreRunMethod(mdlString);
        }

        private MdlMethodData PrerunMdlInAllIncludedConfigurations(string mdlString, Solrato.Platform20.Control.MethodBuilderModel.ActiveConfigurations activeConfigurations)
        {
            // Stays null if the loop runs no prerun, which PrerunMethod reports as no usable
            // configuration.
            MdlMethodData prerunResult = null;
            foreach (var instrumentConfiguration in activeConfigurations.Included)
            {
                var commandConfiguration = instrumentConfiguration.MethodBuilderInstrumentConfiguration.MdlCommandConfiguration;
            var instrumentTypeCompatibilityOfCurrentType =
                    ImmobilizationMethodViewModel.ImmobilizationMethodModel.MethodBuilderMethod.CompatibilityHandler.CurrentCompatibilities.FirstOrDefault(x =>
                        x.InstrumentType == instrumentConfiguration.SystemConfiguration.InstrumentTypeEnum);
                // Configurations whose instrument type has compatibility errors for this method
                // are skipped entirely.
                if (instrumentTypeCompatibilityOfCurrentType != null && instrumentTypeCompatibilityOfCurrentType.Errors.Any())
                {
                    continue;
                }
                prerunResult = commandConfiguration.Prerun(mdlString);

                // The first configuration whose prerun has errors is returned at once. Otherwise
                // the result of the last configuration prerun is returned. For example, with three
                // included configurations where the second is skipped and the others pass, the
                // third's result is returned.
                if (prerunResult.ContainsErrors)
                {
                    return prerunResult;
                }
            }

            return prerunResult;
        }

        /// <summary>
        /// Regenerated on every read from the current method and IsGxpPublishedMode.
        /// </summary>
        protected string GetMdlCodeFromMethod => MdlGenerator.GenerateMdl(ImmobilizationMethodViewModel.ImmobilizationMethodModel.Method, IsGxpPublishedMode);

        /// <summary>
        /// Checks if the currently docked chip has the same chip type as the 
        /// chip type that was selected during immobilization method creation.
        /// </summary>
        /// <returns>
        /// True if the currently docked chip type matches the one selected by the user
        /// </returns>
        protected bool IsSelectedChipValid => string.Equals(
            CurrentlyDockedChip, 
            CurrentlySelectedChip, 
            StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Returns an empty string when no chip is docked. IsSelectedChipValid is then false unless
        /// the selected chip name is also empty; the comparison ignores case.
        /// </summary>
        protected string CurrentlyDockedChip
        {
            get
            {
                if (ControlSoftware.CurrentChip == null)
                {
                    return string.Empty;
                }
                return ControlSoftware.CurrentChip.ChipType;
            }
        }

        /// <summary>
        /// Reads SelectedChip without a null check.
        /// </summary>
        protected string CurrentlySelectedChip => ImmobilizationMethodViewModel.SelectedChip.Name;

        protected RunState CurrentRunState
        {
            get
            {
                return _currentRunState;
            }

            set
            {
                // Skipping an unchanged value avoids needless CanExecuteChanged events.
                if (_currentRunState == value)
                {
                    return;
                }

                _currentRunState = value;

                // Save and SaveAs re-query CheckSave, which depends on this state.
                SaveCommand.RaiseCanExecuteChanged();
                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Passed to MdlGenerator on every MDL generation. Only this class or derived classes can
        /// set it.
        /// </summary>
        public bool IsGxpPublishedMode { get; protected set; }

        /// <summary>
        /// Returns true if any docked-chip spot in Active or Reference state sits on a flow channel
        /// and flow cell pair selected in the method. Unlike CurrentlyDockedChip, this reads
        /// CurrentChip without a null check.
        /// </summary>
        protected bool IsSpotReused()
        {
            foreach (ChipSpot spot in ControlSoftware.CurrentChip.ChipSpots)
            {
                // Spots in any other state are ignored, even if their position is selected.
                if ((spot.State == ChipSpotState.Active) ||
                    (spot.State == ChipSpotState.Reference))
                {
                    int flowChannel = spot.Spot.FlowChannel;
                    int flowCell = spot.Spot.FlowCell;
                    if (ImmobilizationMethodViewModel.IsSpotSelected(flowChannel, flowCell))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The control service is disposed and nulled once, and only when disposing is true.
        /// base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (ControlService != null)
                    {
                        ControlService.Dispose();
                        ControlService = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
