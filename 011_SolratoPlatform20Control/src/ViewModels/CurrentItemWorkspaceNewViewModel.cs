/*
 * Drives the workspace for creating a new method from a predefined template. The constructor reads
 * a zip archive of run methods, whose path comes from the application settings, into a tree view
 * model and passes itself in as the directory-selection callback. Folder contents arrive through
 * FolderSelected and are deserialized into templates, then filtered by instrument family and
 * service mode into ShownFolderMethods. Creating a method clones the chosen or selected template,
 * prepares it through the factory and opens the resulting view model in the MethodsViewModel given
 * to AssociateMethodsViewModel, so that call must come before any creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control;
using Solrato.Platform20.Control.MethodBuilderPresentation.Gxp;

namespace Solrato.Platform20.Control.ViewModels
{
    /// <summary>
    /// Subscribes to the control software's ServiceModeChanged event in its constructor and removes
    /// that handler in Dispose, so an instance that is never disposed stays referenced by the
    /// control software.
    /// </summary>
    public class CurrentItemWorkspaceNewViewModel : PropertyChangedNotifier, IDirectorySelectionCallback, IDisposable
    {
        #region Private Fields

        #region Fields for a new method/template

        /// <summary>
        /// Set only through AssociateMethodsViewModel; both creation paths call OpenMethod on it
        /// without a null check.
        /// </summary>
        private MethodsViewModel _methodsViewModel;
        private readonly MethodTemplateViewModelFactory _methodsTemplateFactory;        
        private readonly IMainNavigationControl _mainNavigationControl;
        private readonly NotificationManager _notificationManager;
        /// <summary>
        /// Holds the full deserialized folder contents before filtering; FolderSelected writes it
        /// directly, bypassing the FolderMethods setter.
        /// </summary>
        private IEnumerable<MethodTemplate> _folderMethods;
        private MethodTemplate _selectedMethod;
        private readonly IControlSoftware _controlSoftware;
        private readonly SolratoSessionInfo _session;
        private readonly IInstrumentTypeSettings _instrumentTypeSettings;
        /// <summary>
        /// Key into the application settings whose value is the archive path, relative to the
        /// application base directory.
        /// </summary>
        private const string PredefinedRunMethodsArchiveKey = "PredefinedRunMethodsArchive";
        #endregion

        #region Dispose related fields
        private bool _disposed;
        #endregion

        #endregion

        #region Public Properties

        #region ZipTreeView Related Properties

        /// <summary>
        /// Gets the tree view model which contains data for the SolraTo methods
        /// </summary>
        public ZipTreeViewModel TreeViewModel { get; private set; }

        /// <summary>
        /// Gets or sets the methods tree.
        /// </summary>
        public IEnumerable<MethodTemplate> SolratoMethodsTree { get; set; }

        #region New Method Creation Related
        /// <summary>
        /// Gets the method selected in treeview.
        /// </summary>
        /// <value>
        /// The selected method.
        /// </value>
        public MethodTemplate SelectedMethod
        {
            get { return _selectedMethod; }
            set
            {
                // Reference comparison, so re-selecting the same template raises neither the
                // command update nor the property change.
                if (ReferenceEquals(_selectedMethod, value)) return;
                _selectedMethod = value;
                // The command's can-execute result depends on _selectedMethod through IsATemplate,
                // so it has to be re-queried whenever the selection changes.
                NewMethodCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SelectedMethod);
            }
        }

        /// <summary>
        /// Gets or sets the list of methods in the chosen folder.
        /// </summary>
        public IEnumerable<MethodTemplate> FolderMethods
        {
            get { return _folderMethods; }
            set
            {
                if (_folderMethods == null && value == null) { return; }
                // Equals on a sequence is reference equality here, so a new list with the same
                // templates still counts as a change.
                if (_folderMethods != null && _folderMethods.Equals(value)) { return; }
                _folderMethods = value;
                // Unlike UpdateShownFolderMethods, this path filters only by service mode and not
                // by instrument family; in service mode the shown sequence is the same object as
                // the assigned one.
                ShownFolderMethods = !IsServiceMode ? _folderMethods.Where(methodTemplate => !methodTemplate.ServiceModeRequired).ToList() : _folderMethods;
                RaisePropertyChanged(() => ShownFolderMethods);
            }
        }

        #endregion

        #region Info Panel Related
        /// <summary>
        /// Gets or sets info panel view model.
        /// </summary>
        /// <value>
        /// <c>InfoPanelViewModel</c> for the Method.
        /// </value>
        public InfoPanelViewModel InfoPanelViewModel { get; set; }

        /// <summary>
        /// Gets the title in the info panel
        /// </summary>
        public static string InfoPanelTitle
        {
            get { return "Item details"; }
        }
        #endregion

        #region Buttons at Bottom
        /// <summary>
        /// Gets the command for methods creation.
        /// </summary>
        public DelegateCommand<MethodTemplate> NewMethodCommand { get; }
        #endregion

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentItemWorkspaceNewViewModel"/> class.
        /// </summary>
        /// <param name="mainNavigationControl">The main navigation container.</param>
        /// <param name="methodsTemplateFactory">The method/template factory.</param>
        /// <param name="notificationManager">The notification manager.</param>
        public CurrentItemWorkspaceNewViewModel(IMainNavigationControl mainNavigationControl, MethodTemplateViewModelFactory methodsTemplateFactory, NotificationManager notificationManager, IFeatureManager featureManager, IControlSoftware controlSoftware, SolratoSessionInfo session, IInstrumentTypeSettings instrumentTypeSettings)
        {
            _methodsTemplateFactory = methodsTemplateFactory;
            _mainNavigationControl = mainNavigationControl;
            _notificationManager = notificationManager;
            _controlSoftware = controlSoftware;
            _session = session;
            _instrumentTypeSettings = instrumentTypeSettings;

            // With a null argument the command falls back to the selection, so it is enabled when
            // either a template is passed or one is selected.
            NewMethodCommand = new DelegateCommand<MethodTemplate>(NewMethodFromSolratoDefaultMethods, IsATemplate);
            // Gives ShownFolderMethods and _folderMethods an empty list before any folder is
            // chosen; this relies on _controlSoftware already being assigned, because the setter
            // reads IsServiceMode.
            FolderMethods = new List<MethodTemplate>();
            InfoPanelViewModel = new InfoPanelViewModel(InfoPanelTitle);
            _controlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;

            // A missing setting yields null, and Path.Combine then throws, so construction fails
            // without the key.
            var archiveFilePath = System.Configuration.ConfigurationManager.AppSettings.Get(PredefinedRunMethodsArchiveKey);
            // The archive is opened read-only with shared read access, so other readers of the
            // same file are not blocked.
            using (var treeViewFileStream = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, archiveFilePath)).Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The stream is closed as soon as the using block ends, so the tree model can read
                // the archive only during this constructor call; IsMethodConfigFile is passed as
                // the filter for archive entries.
                TreeViewModel = new ZipTreeViewModel(treeViewFileStream, IsMethodConfigFile, true, this, featureManager.AvailableFeatures);
            }
        }

        public void AssociateMethodsViewModel(MethodsViewModel methodsViewModel)
        {
            _methodsViewModel = methodsViewModel;
        }

        public static bool IsMethodConfigFile(string fileName)
        {
            // Case-insensitive suffix match: "Run/Method.Config" and "mymethod.config" both pass,
            // while "method.config.bak" does not.
            return fileName.EndsWith("method.config", StringComparison.OrdinalIgnoreCase);
        }

        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            // Re-filters the current folder with the current family so that service-only templates
            // appear or disappear.
            UpdateShownFolderMethods(InstrumentFamilyChoice);
        }

        #region InstrumentTypes

        public bool IsMultipleInstrumentFamilies => _instrumentTypeSettings.IsMultipleInstrumentFamilies;
        public bool Solrato8NeedleFamily => _instrumentTypeSettings.Is8NeedleFamily;
        public bool Solrato1NeedleFamily => _instrumentTypeSettings.Is1NeedleFamily;

        private InstrumentTypeFamily _instrumentFamilyChoice;
        public InstrumentTypeFamily InstrumentFamilyChoice
        {
            get => _instrumentFamilyChoice;
            set
            {
                // No equality check: every assignment re-filters, and no change notification is
                // raised for InstrumentFamilyChoice itself.
                _instrumentFamilyChoice = value;
                UpdateShownFolderMethods(InstrumentFamilyChoice);
            }
        }

        public void RefreshInstrumentFamilyChoice()
        {
            // Writes the backing field rather than the property throughout, so each branch filters
            // exactly once through its own UpdateShownFolderMethods call.
            if (_controlSoftware.Instrument.ConnectionState != Solrato.Platform20.Control.Interfaces.Defines.ConnectionState.Online)
            {
                // If Multiple treat as Solrato 8 for backwards compatibliity
                if (IsMultipleInstrumentFamilies)
                {
                    _instrumentFamilyChoice = InstrumentTypeFamily.Solrato8Needle;
                    UpdateShownFolderMethods(InstrumentTypeFamily.Solrato8Needle);
                    return;
                }
                // Offline and not a multiple-family install, 1-needle takes precedence over
                // 8-needle; if neither flag is set, neither the choice nor the shown list changes.
                if (_instrumentTypeSettings.Is1NeedleFamily)
                {
                    _instrumentFamilyChoice = InstrumentTypeFamily.Solrato1Needle;
                    UpdateShownFolderMethods(InstrumentTypeFamily.Solrato1Needle);
                    return;
                }
                if (_instrumentTypeSettings.Is8NeedleFamily)
                {
                    _instrumentFamilyChoice = InstrumentTypeFamily.Solrato8Needle;
                    UpdateShownFolderMethods(InstrumentTypeFamily.Solrato8Needle);
                    return;
                }
            }
            else
            {
                // A connected instrument of Prototype or NotSupported type prefers the 8-needle family.
                // A known type prefers the 1-needle family. If neither flag is set, the previous
                // choice is kept.
                if (_controlSoftware.Instrument.CurrentInstrument.Type ==
                    InstrumentType.Prototype || _controlSoftware.Instrument.CurrentInstrument.Type == InstrumentType.NotSupported)
                {
                    // If multiple nofamilychoice we default to Solrato 8
                    if (_instrumentTypeSettings.Is8NeedleFamily)
                    {
                        _instrumentFamilyChoice = InstrumentTypeFamily.Solrato8Needle;
                    }
                    else if(_instrumentTypeSettings.Is1NeedleFamily)
                    {
                        _instrumentFamilyChoice = InstrumentTypeFamily.Solrato1Needle;
                    }
                }
                else
                {
                    if (_instrumentTypeSettings.Is1NeedleFamily)
                    {
                        _instrumentFamilyChoice = InstrumentTypeFamily.Solrato1Needle;
                    }
                    else if (_instrumentTypeSettings.Is8NeedleFamily)
                    {
                        _instrumentFamilyChoice = InstrumentTypeFamily.Solrato8Needle;
                    }
                }

                // Unlike the offline branch, the online branch always re-filters, even when
                // neither family flag is set and the previous choice is kept.
                UpdateShownFolderMethods(_instrumentFamilyChoice);
            }
        }
        #endregion


        /// <summary>
        /// Handles the create new method from Solrato default point method template.
        /// </summary>
        /// <param name="template">The template.</param>
        public void NewMethodFromSolratoDefaultMethods(MethodTemplate template)
        {
            // Shown before any work, so it is also in effect on the early returns below.
            BusyMouseCursor.Show();

            // The command can pass null, in which case the tree selection is used; if both are
            // null, the null template is passed on to CreateNewMethodTemplate.
            if (template == null && _selectedMethod != null)
                template = _selectedMethod;

            var templateClone = _controlSoftware.CreateNewMethodTemplate(template);
            // Only this path clears the clone's description; NewMethodFromPublishedVersion keeps
            // it.
            templateClone.Description = string.Empty;

            Method mbMethod;
            // If the factory cannot prepare the method, nothing is opened and the method returns
            // silently.
            if (!_methodsTemplateFactory.PrepareMethod(templateClone, out mbMethod))
                return;

            var navigationFlowViewModel =
               _methodsTemplateFactory.CreateMethodTemplateViewModel(templateClone, mbMethod,
                                                                                            new ControlService(_session.Database.ConnectionString), _mainNavigationControl,
                                                                                            _instrumentTypeSettings, MethodTemplateGxpInfo.NotPublished);
            if (navigationFlowViewModel == null)
            {
                return;
            }
            // Requires AssociateMethodsViewModel to have been called first.
            _methodsViewModel.OpenMethod(navigationFlowViewModel);
        }

        public bool NewMethod(MethodTemplate template)
        {
            // Same as creating from a published version with no version, which sets
            // publishedVersion to false in the GxP calculation.
            return NewMethodFromPublishedVersion(template, null);
        }
        public bool NewMethodFromPublishedVersion(MethodTemplate template, PublishedVersion version)
        {
            if (template == null && _selectedMethod != null)
                template = _selectedMethod;

            var templateClone = _controlSoftware.CreateNewMethodTemplate(template);

            Method mbMethod;
            if (!_methodsTemplateFactory.PrepareMethod(templateClone, out mbMethod))
                return false;

            var publishedVersion = version != null;
            // Role names are checked as exact strings against the session.
            var isPublishedAdministrator = _session.HasRole("SolratoGxPadministrator");
            var isPublishedDeveloper = _session.HasRole("SolratoGxPdeveloper");
            // Worked cases: an administrator opening a published version gets false, false, true;
            // a user with neither role creating without a version gets true, true, false; an
            // administrator without a version gets false, false, false.
            var gxpInfo = new MethodTemplateGxpInfo(
                version?.PublishedProcedureId,
                version?.VersionNumber ?? 0,
                (publishedVersion == false && isPublishedAdministrator == false) || isPublishedDeveloper,
                (publishedVersion == false && isPublishedAdministrator == false) || isPublishedDeveloper,
                publishedVersion && !isPublishedDeveloper);


            // Overrides the computed value, so for a developer the developer terms in the
            // expression above have no effect.
            if (_session.HasRole("SolratoGxPdeveloper"))
            {
                gxpInfo = MethodTemplateGxpInfo.NotPublished;
            }

            var navigationFlowViewModel =
               _methodsTemplateFactory.CreateMethodTemplateViewModel(templateClone, mbMethod,
                                                                     new ControlService(_session.Database.ConnectionString), _mainNavigationControl,
                                                                     _instrumentTypeSettings, gxpInfo);
            // A null view model from the factory reports false and opens nothing; true means the
            // method was opened.
            if (navigationFlowViewModel == null)
            {
                return false;
            }
            _methodsViewModel.OpenMethod(navigationFlowViewModel);
            return true;

        }

        public bool IsATemplate(MethodTemplate template)
        {
            // Ignores which template is passed; any non-null argument or selection enables the
            // command.
            return template != null || _selectedMethod != null;
        }

        public void FolderSelected(List<string> files)
        {
            // Each string is handed to the deserializer as method data; entries that come back
            // null are dropped, so a folder with no readable templates shows an empty list.
            _folderMethods = files.Select(ReadMethodFromXml).Where(file => file != null).ToList();
            // Filters by the current family, and because the field was assigned directly, this is
            // the only notification raised.
            UpdateShownFolderMethods(InstrumentFamilyChoice);
        }

        public void FoldersUpdated()
        {
        }

        private void UpdateShownFolderMethods(InstrumentTypeFamily instrumentTypeFamily)
        {
            // Filters by family first and then by service mode; outside service mode the result is
            // materialized into a list.
            var methodsForInstrumentType = _folderMethods.Where(x => IsSupportedByInstrumentFamily(x, instrumentTypeFamily));
            ShownFolderMethods = !IsServiceMode ? methodsForInstrumentType.Where(methodTemplate => !methodTemplate.ServiceModeRequired).ToList() : methodsForInstrumentType;
            RaisePropertyChanged(() => ShownFolderMethods);
        }

        /// <summary>
        /// Only the Service and Internal levels count as service mode; any other level hides
        /// templates that require service mode.
        /// </summary>
        private bool IsServiceMode => _controlSoftware.ServiceMode == ServiceModeLevel.Service ||
                                      _controlSoftware.ServiceMode == ServiceModeLevel.Internal;

        /// <summary>
        /// Changes only through FolderMethods or UpdateShownFolderMethods, both of which raise its
        /// change notification explicitly.
        /// </summary>
        public IEnumerable<MethodTemplate> ShownFolderMethods { get; private set; }

        private static bool IsSupportedByInstrumentFamily(MethodTemplate methodTemplate,
            InstrumentTypeFamily instrumentTypeFamily)
        {
            // A template matches when any of its supported instrument types maps to the family; a
            // template with no supported types is never shown.
            return methodTemplate.SupportedInstrumentTypes.Any(x => x.InstrumentType.ToInstrumentTypeFamily() == instrumentTypeFamily);
        }

        private static MethodTemplate ReadMethodFromXml(string data)
        {
            return VersionedMethodTemplateMapper.DeserializeToMethodTemplate(data);
        }

        /// <summary>
        /// Guarded by _disposed, so repeated calls do nothing after the first; it also disposes the
        /// associated MethodsViewModel and the notification manager passed to the constructor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _controlSoftware.ServiceModeChanged -= ControlSoftwareOnServiceModeChanged;
                    // free other managed objects that implement IDisposable only
                    _methodsViewModel?.Dispose();
                    _notificationManager?.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Called after the managed cleanup so that finalization is skipped for an already
            // disposed instance.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
