/*
 * Method workspace for opening and running published procedures. The folder tree is made
 * read-only, with import, rename, remove, drag-drop and add disabled, and the first root folder of
 * the published tree is preselected. Open requests from the AssayManager load the active published
 * version and copy it into a new MethodTemplate. The method is then prepared, its positions in
 * locked steps are locked, and it is wrapped in a GxP-restricted item view model that is added and
 * selected as an OpenMethodViewModel tab. Close requests always close without a query, and the
 * help context follows the type of the shown item.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Events;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.ViewModels;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.Control.MDLEditor.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Gxp;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters;

namespace Solrato.Platform20.Control.ViewModels
{
    public class RunProcedureViewModel : MethodsViewModelBase
    {
        #region Fields
        private bool _disposed;
        private readonly AssayManager _assayManager;
        private readonly IInstrumentTypeSettings _instrumentTypeSettings;
        private readonly SolratoSessionInfo _session;
        private readonly IDialogService _dialogService;
        #endregion

        #region Constructor

        /// <summary>
        /// PublishedFolderTreeModel.RootFolders must contain at least one folder, because First()
        /// throws InvalidOperationException on an empty sequence. The two AssayManager handlers
        /// attached here are removed again in Dispose.
        /// </summary>
        public RunProcedureViewModel(IMainNavigationControl mainNavigationControl, MethodTemplateViewModelFactory methodTemplateFactory, IHelpManager help, CurrentItemWorkspaceOpenViewModel openWorkspace, AssayManager assayManager,
            IInstrumentTypeSettings instrumentTypeSettings, SolratoSessionInfo session, IDialogService dialogService)
            : base(mainNavigationControl, methodTemplateFactory, help, openWorkspace, null, true, true)
        {
            _assayManager = assayManager;
            _instrumentTypeSettings = instrumentTypeSettings;
            _session = session;
            _dialogService = dialogService;
            assayManager.OpenFolderItemRequested += OpenFolderItem;
            assayManager.CloseFolderItemRequested += CloseFolderItem;
            var folderContent = OpenWorkspace.FolderContent.FolderTreeViewModel;
            folderContent.EnableImport = false;
            folderContent.EnableRename = false;
            folderContent.EnableRemove = false;
            folderContent.EnableDragDrop = false;
            folderContent.EnableAdd = false;
            folderContent.SetSelectedFolder(assayManager.PublishedFolderTreeModel.RootFolders.First().FolderId);
        }
        #endregion

        /// <summary>
        /// Whatever the caller asks, false is passed on for queryBeforeClosing, so published
        /// procedures are closed without that query.
        /// </summary>
        public override void CloseFolderItem(FolderItemNavigationFlowViewModelBase<MethodTemplate> folderItem, bool queryBeforeClosing)
        {
            base.CloseFolderItem(folderItem, false);
        }

        public void SetCurrentHelpContext()
        {
            Help.CurrentContext = FindHelpContext();
        }

        /// <summary>
        /// The checks run in order and the first match wins; a shown item that matches none gets
        /// the ControlPreferencesInstrument instrument context.
        /// </summary>
        protected override IHelpContext FindHelpContext()
        {
            if (ShownItem is CurrentItemWorkspaceOpenViewModel)
            {
                return new GxPHelpContext(HelpPages.ControlProcedureOpen);
            }

            if (ShownItem is CurrentItemWorkspaceNewViewModel)
            {
                return new ControlHelpInstrumentBasedContext(HelpPages.ControlMethodsMainWindow);
            }

            switch (ShownItem)
            {
                case ImmobilizationMainViewModel viewModel:
                    return new ControlHelpMethodContext(viewModel.FindHelpTopic, ControlHelpInstrumentSelector.GetInstrumentSeries(viewModel.ImmobilizationMethodModel.MethodTemplate.SupportedInstrumentTypes));
                case MethodBuilderMainViewModel model:
                    return new ControlHelpMethodContext(model.FindHelpTopic, ControlHelpInstrumentSelector.GetInstrumentSeries(model.MethodTemplate.SupportedInstrumentTypes));
            }
            if (ShownItem is MdlEditorMethodViewModel)
            {
                return new ControlHelpInstrumentBasedContext(HelpPages.ControlMethodRunWindow);
            }

            if (ShownItem is RunProcedureViewModel)
            {
                return new GxPHelpContext(HelpPages.ControlProcedureOpen);
            }

            return new ControlHelpInstrumentBasedContext(HelpPages.ControlPreferencesInstrument);
        }

        /// <summary>
        /// Only PublishedProcedureBrowseData items are handled; any other browse item is ignored.
        /// </summary>
        private void OpenFolderItem(object sender, OpenAndCloseFolderItemEventArgs e)
        {
            if (e.Item is PublishedProcedureBrowseData)
            {
                PublishedVersion publishedVersion;

                using (var versionStatusService = new PublishedProcedureVersionStatusService(_session.Database.ConnectionString, _session.User.Username))
                using (var publishedProcedureService = new PublishedProcedureService(_session.Database.ConnectionString))
                {
                    // Uses the session's connection string and asks for the version currently
                    // marked active for the procedure id.
                    publishedVersion = publishedProcedureService.GetActivePublishedVersion(e.Item.Id);
                }

                // No active version means the procedure is gone. The user sees an error, and the
                // tree is refreshed so the stale entry disappears.
                if (publishedVersion == null)
                {
                    _dialogService.ShowMessageBoxError($"Failed to open the procedure because it has been deleted by another user.{Environment.NewLine}The workspace will now be refreshed.");
                    OpenWorkspace.FolderContent.FolderTreeViewModel.RefreshTreeAndFolderItems();
                    return;
                }
                // The version's fields are copied into a new MethodTemplate, so the editor works
                // on this copy rather than on the loaded version entity.
                var methodTemplate = new MethodTemplate
                {
                    Name = publishedVersion.MethodTemplateVersion.Name,
                    Description = publishedVersion.MethodTemplateVersion.Description,
                    Definition = publishedVersion.MethodTemplateVersion.Definition,
                    DefinitionVersion = publishedVersion.MethodTemplateVersion.DefinitionVersion,
                    ModifiedDate = publishedVersion.MethodTemplateVersion.ModifiedDate,
                    CreatedDate = publishedVersion.MethodTemplateVersion.CreatedDate,
                    MethodTemplateType = publishedVersion.MethodTemplateVersion.MethodTemplateType
                };

                // Each supported instrument type becomes a new link object that carries only its
                // InstrumentType.
                foreach (var instrumentTypeMethodTemplateVersion in publishedVersion.MethodTemplateVersion.SupportedInstrumentTypes)
                {
                    methodTemplate.SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate { InstrumentType = instrumentTypeMethodTemplateVersion.InstrumentType });
                }

                try
                {
                    Method method;
                    // A false result ends the request without a message. After a true result
                    // method may still be null, hence the null-conditional call below.
                    if (!MethodTemplateFactory.PrepareMethod(methodTemplate, out method))
                    {
                        return;
                    }

                    method?.LockAllPositionsInLockedSteps();

                    // The GxP info carries the procedure id and version number and turns on the
                    // edit, run and restricted-view flags.
                    var item = MethodTemplateFactory.CreateMethodTemplateViewModel(methodTemplate, method, null, MainNavigationControl, _instrumentTypeSettings,
                        new MethodTemplateGxpInfo(publishedVersion.PublishedProcedureId, publishedVersion.VersionNumber, userCanEditAndSaveMethod: true, userCanRunFromMethod: true, methodViewShouldBeGxpRestricted: true));

                    // No item means there is nothing to show, so no tab is added.
                    if (item == null)
                    {
                        return;
                    }

                    // Subscribe to the close method event
                    item.CloseFolderItem += CloseFolderItem;
                    item.FolderItemAddedToQueue += OnFolderItemAddedToQueue;

                    // The tab caption comes from the browse item name and the version number, for
                    // example "Buffer test, rev 2" for version 2.
                    var viewModel = new OpenMethodViewModel(this, item, e.Item.Name, publishedVersion.VersionNumber);

                    // The tab is added to MethodItems first and then selected.
                    MethodItems.Add(viewModel);
                    SelectItem(viewModel);
                }
                catch (VersionNotSupportedException)
                {
                    // The interpolated string escapes {{0}} to {0}, so string.Format fills in the
                    // item name and SoftwareVersion; with "Buffer test" and "5.1" the text names
                    // ‘Buffer test’ and asks for version 5.1.
                    var message = string.Format(CultureInfo.CurrentCulture,
                        $"Unable to open the method ‘{{0}}’ because it has been generated by a newer software version.{Environment.NewLine}" + "Please update your software to version {1} to open the method.",
                        e.Item.Name, e.Item.SoftwareVersion);
                    _dialogService.ShowMessageBoxError(message);
                }
            }
        }

        /// <summary>
        /// A repeated call skips the unhooking and only forwards to the base. The AssayManager
        /// handlers are removed only on an explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                base.Dispose(disposing);
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _assayManager.OpenFolderItemRequested -= OpenFolderItem;
                _assayManager.CloseFolderItemRequested -= CloseFolderItem;
            }

            base.Dispose(disposing);
        }

    }
}
