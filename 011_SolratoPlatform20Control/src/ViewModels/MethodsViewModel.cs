/*
 * Coordinates the method workspace in the control software. It extends the base open-tab handling
 * with a workspace for creating new methods, handles open and close requests raised by the assay
 * manager, and reports whether unsaved methods block shutdown. An open request for a method entry
 * loads the template through the control software, prepares it and builds a view model through the
 * factory, then passes it to OpenMethod. OpenMethod either activates an existing tab with the same
 * template id or adds and selects a new OpenMethodViewModel. Run entries navigate to the run view
 * instead. The constructor subscribes to the assay manager's events, and Dispose removes those
 * subscriptions and disposes the new-item workspace.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.AssayManagement.Events;
    using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Interfaces;
    using Solrato.Platform20.Control.ApplicationManagement.Enums;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Immobilization.ViewModels;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.Items;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.Control.MDLEditor.ViewModels;
    using Solrato.Platform20.Control.MethodBuilderPresentation.Gxp;
    using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
    using Solrato.Platform20.Control.Models;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Models;

    public class MethodsViewModel : MethodsViewModelBase
    {
        private bool _isNewItemActive;

        private readonly CurrentItemWorkspaceNewViewModel _newWorkspace;

        private bool _disposed;

        private readonly AssayManager _assayManager;

        private readonly IInstrumentTypeSettings _instrumentTypeSettings;

        private readonly IControlSoftware _controlSoftware;

        private readonly IDialogService _dialogService;

        private readonly SolratoSessionInfo _session;

        internal MethodsViewModel(
            IMainNavigationControl mainNavigationControl,
            MethodTemplateViewModelFactory methodTemplateFactory,
            IHelpManager help,
            CurrentItemWorkspaceNewViewModel newWorkSpace,
            CurrentItemWorkspaceOpenViewModel openWorkspace,
            IOpenItemsChangedCallback openItemsChangedCallback,
            bool allowOpen,
            bool allowNew,
            IUserPermissions userPermissions,
            AssayManager assayManager,
            IInstrumentTypeSettings instrumentTypeSettings,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            SolratoSessionInfo session
            )
            : base(mainNavigationControl, methodTemplateFactory, help, openWorkspace, openItemsChangedCallback, allowOpen, allowNew)
        {
            // The new-item workspace receives a reference to this view model before it is stored
            // here.
            newWorkSpace.AssociateMethodsViewModel(this);

            _newWorkspace = newWorkSpace;

            // Renaming in the folder grid follows the user's move-and-rename permission. It is
            // applied once, at construction.
            OpenWorkspace.FolderContent.SelectedFolderItemsViewModel.FolderItemsGridViewModel.AllowRename = userPermissions.CanMoveAndRenameItems;
            this._assayManager = assayManager;
            this._instrumentTypeSettings = instrumentTypeSettings;
            this._controlSoftware = controlSoftware;
            this._dialogService = dialogService;
            this._session = session;

            this._assayManager.OpenFolderItemRequested += this.OpenFolderItem;
            this._assayManager.CloseFolderItemRequested += this.CloseFolderItem;

        }

        /// <summary>
        /// Turning this on clears every other selection, including the open-workspace flag, and
        /// shows the new-item workspace. Turning it off only clears the flag and leaves ShownItem
        /// as it is.
        /// </summary>
        public bool IsNewItemActive
        {
            get
            {
                return _isNewItemActive;
            }

            set
            {
                if (value == _isNewItemActive)
                {
                    return;
                }

                // UnselectAllItems also resets _isNewItemActive, so it has to run before the new
                // value is stored.
                this.UnselectAllItems();

                _isNewItemActive = value;

                RaisePropertyChanged(() => IsNewItemActive);

                if (value)
                {
                    ShownItem = _newWorkspace;
                }
            }
        }

        /// <summary>
        /// Delegates to the new-item workspace and returns its result unchanged.
        /// </summary>
        public bool CreateNewMethod(MethodTemplate methodTemplate, PublishedVersion publishedVersion)
        {
            return _newWorkspace.NewMethodFromPublishedVersion(methodTemplate, publishedVersion);
        }

        /// <summary>
        /// Chooses help by the runtime type of the shown item. The open workspace and unknown items
        /// use the overview page, and the new workspace uses the template-type page. Method editors
        /// pass a delegate for their own topic plus the instrument series derived from their
        /// supported instrument types, and the MDL editor is fixed to its page and Series8.
        /// </summary>
        protected override IHelpContext FindHelpContext()
        {
            var methodItem = ShownItem;

            switch (methodItem)
            {
                case CurrentItemWorkspaceOpenViewModel ignored:
                    return new ControlHelpInstrumentBasedContext(HelpPages.Overview);
                case CurrentItemWorkspaceNewViewModel _:
                    return new ControlHelpInstrumentBasedContext(HelpPages.SelectTemplateType);
                case ImmobilizationMainViewModel immobilizationMainViewModel:
                    return new ControlHelpMethodContext(() =>
                            {
                                return immobilizationMainViewModel.FindHelpTopic();
                            },
                            ControlHelpInstrumentSelector.GetInstrumentSeries(
                                immobilizationMainViewModel.Model.SupportedInstrumentTypes));
                case MethodBuilderMainViewModel methodBuilderMainViewModel:
                    return new ControlHelpMethodContext(() =>
                            {
                                return methodBuilderMainViewModel.FindHelpTopic();
                            },
                            ControlHelpInstrumentSelector.GetInstrumentSeries(
                                methodBuilderMainViewModel.MethodTemplate.SupportedInstrumentTypes));
                case MdlEditorMethodViewModel _:
                    return new ControlHelpMethodContext(() =>
                            {
                                return HelpPages.MdlEditor;
                            },
                            HelpInstrumentSeriesTypes.Series8);

                default:
                    return new ControlHelpInstrumentBasedContext(HelpPages.Overview);
            }
        }

        private void OpenFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
        {
            if (e.Item is RunMethodBrowseData methodTemplate)
            {
                // A ControlService is created for each request from the session's connection
                // string. The same instance is passed to the new method view model.
                var controlService = new ControlService(_session.Database.ConnectionString);

                var openMethodTemplate = _controlSoftware.OpenMethodTemplate(methodTemplate.RunMethodId, controlService);

                // A null template is reported as deleted by another user, and nothing is opened.
                if (openMethodTemplate == null)
                {
                    _dialogService.ShowMessageBoxError(
                        "Failed to open the method because it has been deleted by another user." + Environment.NewLine +
                        "The workspace will now be refreshed.");
                    return;
                }

                // True only when the session has the GxP administrator role and neither the
                // developer nor the user role. For example, administrator plus user gives false.
                var hasGxpAdministratorRoleOnly = _session.HasRole("SolratoGxPadministrator")
                    && !_session.HasRole("SolratoGxPdeveloper")
                    && !_session.HasRole("SolratoGxPuser");

                try
                {
                    // When PrepareMethod returns false, nothing is opened and no message is shown.
                    if (MethodTemplateFactory.PrepareMethod(openMethodTemplate, out Method method))
                    {
                        // Administrator-only sessions get a GxP info built with fixed arguments;
                        // all other sessions get NotPublished.
                        var newMethodViewModel = MethodTemplateFactory.CreateMethodTemplateViewModel(
                            openMethodTemplate,
                            method,
                            controlService,
                            MainNavigationControl,
                            _instrumentTypeSettings,
                            hasGxpAdministratorRoleOnly
                                ? new MethodTemplateGxpInfo(null, 0, false, false, true)
                                : MethodTemplateGxpInfo.NotPublished);

                        // A null view model from the factory ends the request silently.
                        if (newMethodViewModel == null)
                        {
                            return;
                        }

                        OpenMethod(newMethodViewModel);
                    }
                }
                catch (DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters
                    .VersionNotSupportedException)
                {
                    // A template from a newer version surfaces as VersionNotSupportedException.
                    // The message names the item and the version recorded on it, and is formatted
                    // with the current culture.
                    string message = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "Unable to open the method ‘{0}’ because it has been generated by a newer software version." + Environment.NewLine +
                        "Please update your software to version {1} to open the method.",
                        e.Item.Name,
                        e.Item.SoftwareVersion);

                    _dialogService.ShowMessageBoxError(message);
                }
            }
            else if (e.Item is RunBrowseData)
            {
                // Run entries are handled only when the navigation control is a
                // MainNavigationViewModel; otherwise the request is ignored.
                if (!(MainNavigationControl is MainNavigationViewModel navigation))
                {
                    return;
                }

                navigation.NavigateToRun();
            }
        }

        public void OpenMethod(FolderItemNavigationFlowViewModelBase<MethodTemplate> folderItem)
        {
            // Templates with an empty id skip the duplicate check and always get a new tab.
            if (!Guid.Empty.Equals(folderItem.Model.MethodTemplateId))
            {
                // Only possible to open the same method once
                var existingItem =
                    MethodItems.FirstOrDefault(item => item.Item.Model.MethodTemplateId.Equals(folderItem.Model.MethodTemplateId));
                // When the template is already open, its tab is activated and the incoming view
                // model is disposed, so one view model per template id stays open.
                if (existingItem != null)
                {
                    existingItem.IsActive = true;
                    folderItem.Dispose();
                    return;
                }
            }

            // These subscriptions are removed again when the tab is closed through the base
            // class's CloseFolderItem.
            folderItem.CloseFolderItem += CloseFolderItem;
            folderItem.FolderItemAddedToQueue += OnFolderItemAddedToQueue;

            var methodViewModel = new OpenMethodViewModel(this, folderItem, null, -1);
            MethodItems.Add(methodViewModel);
            // The new tab is selected before InitialOpening runs on the folder item.
            SelectItem(methodViewModel);

            folderItem.InitialOpening();

            var hasGxpAdministratorRoleOnly = _session.HasRole("SolratoGxPadministrator")
                && !_session.HasRole("SolratoGxPdeveloper")
                && !_session.HasRole("SolratoGxPuser");

            // The warning is shown after the method has been opened, not instead of opening it.
            if (hasGxpAdministratorRoleOnly)
            {
                _dialogService.ShowMessageBoxWarning(
                    "It will not be possible to save any changes made to this method as a GxP Administrator.");
            }
        }


        protected override void UnselectAllItems()
        {
            // Clears the new-item flag directly, without change notification, in addition to the
            // base selections.
            _isNewItemActive = false;
            UnselectBaseItems();
        }

        /// <summary>
        /// Close all methods
        /// </summary>
        public void CloseApplication()
        {
            // Iterates over a snapshot, so the loop is unaffected if closing an item changes
            // MethodItems.
            var methods = new List<OpenMethodViewModel>(MethodItems);

            foreach (var method in methods)
            {
                method.CloseItem(false);
            }
        }

        /// <summary>
        /// The assay manager subscriptions are removed only on explicit disposal. The new workspace
        /// is disposed on the first call either way, and base disposal runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _assayManager.OpenFolderItemRequested -= this.OpenFolderItem;
                    _assayManager.CloseFolderItemRequested -= this.CloseFolderItem;
                }

                _newWorkspace?.Dispose();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets whether the software can close.
        /// </summary>
        public List<SoftwareCanCloseResponse> CanClose
        {
            // Always returns exactly one entry: OK when no method is open or none reports changes,
            // otherwise ModifiedMethodExist.
            get
            {
                var response = new List<SoftwareCanCloseResponse>();

                if (MethodItems == null || MethodItems.Count == 0)
                {
                    response.Add(SoftwareCanCloseResponse.OK);
                    return response;
                }

                if (MethodItems.Any(method => method.MethodHasChanges()))
                {
                    response.Add(SoftwareCanCloseResponse.ModifiedMethodExist);
                }

                if (response.Count == 0)
                {
                    response.Add(SoftwareCanCloseResponse.OK);
                }

                return response;
            }
        }

        public void RefreshInstrumentFamilyChoice()
        {
            // Delegates the refresh to the new-item workspace.
            _newWorkspace.RefreshInstrumentFamilyChoice();
        }
    }
}
