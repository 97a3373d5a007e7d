/*
 * Presents the predefined evaluation methods stored in a zip archive in the application directory
 * and keeps the chosen one in the shared CreateNewEvaluationSelection. The constructor reads the
 * archive name from app settings and builds a ZipTreeViewModel over it, passing itself as the
 * directory callback. When a folder is picked in the tree, each file it reports is read as a
 * method and wrapped as a row. Setting SelectedMethod pushes the choice into the selection,
 * UpdateFromSelection pulls it back out without writing it again, and a double-click asks the
 * IEvaluationMethodSelectionCallback to open the method.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public sealed class SelectPredefinedMethodViewModel : PropertyChangedNotifier, IDirectorySelectionCallback
    {
        private readonly CreateNewEvaluationSelection _selection;
        private readonly PredefinedMethodFileReader _methodReader;
        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;
        private readonly IOpenItemCallback _openItemCallback;
        private readonly IFeatureManager _featureManager;

        /// <summary>
        /// App settings key whose value is the archive file name, resolved relative to the
        /// application base directory.
        /// </summary>
        public const string PredefinedEvaluationMethodsArchiveKey = "PredefinedEvaluationMethodsArchive";

        public ZipTreeViewModel TreeViewModel { get; private set; }
        public List<PredefinedMethodInfoViewModel> MethodsInSelectedFolder { get; private set; }

        private readonly IDefaultMethodSelectedInstrumentTypeProvider _selectedInstrumentTypeProvider;

        private PredefinedMethodInfoViewModel _selectedMethod;
        public PredefinedMethodInfoViewModel SelectedMethod
        {
            get => _selectedMethod;
            set
            {
                // Null clears the method from the shared selection, and any other row selects its
                // predefined method there. There is no equality check, so assigning the same row
                // again re-selects it and raises the change again.
                _selectedMethod = value;
                if (value == null)
                {
                    _selection.DeselectMethod();
                }
                else
                {
                    _selection.SelectPredefined(value.PredefinedMethod());
                }
                RaisePropertyChanged(() => SelectedMethod);
            }
        }

        public ICommand DataGridDoubleClickCommand
        {
            get
            {
                return new DelegateCommand(SelectedDoubleClicked);
            }
        }

        private bool _showExtraColumns;
        public bool ShowExtraColumns
        {
            get => _showExtraColumns;
            set
            {
                if (_showExtraColumns == value)
                {
                    return;
                }

                _showExtraColumns = value;
                RaisePropertyChanged(() => ShowExtraColumns);
            }
        }

        public SelectPredefinedMethodViewModel(CreateNewEvaluationSelection selection,
            PredefinedMethodFileReader methodReader,
            IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback,
            IOpenItemCallback openItemCallback,
            IFeatureManager featureManager)
        {
            _selection = selection;
            _methodReader = methodReader;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;
            _openItemCallback = openItemCallback;
            _featureManager = featureManager;

            _selectedInstrumentTypeProvider = new EvaluationSelectedInstrumentTypeProvider(selection);

            LoadZipTreeViewModel();
        }

        private void LoadZipTreeViewModel()
        {
            // If the setting is missing, Get returns null and Path.Combine throws
            // ArgumentNullException, so construction fails without the key.
            var archiveFileName = ConfigurationManager.AppSettings.Get(PredefinedEvaluationMethodsArchiveKey);
            var archiveFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, archiveFileName);
            CreateZipTreeViewModel(archiveFilePath);
        }

        public void CreateZipTreeViewModel(string archiveFilePath)
        {
            // The archive is opened read-only with FileShare.Read so that other readers can open
            // it too. The stream is closed as soon as the ZipTreeViewModel constructor returns.
            using (var stream = new FileInfo(archiveFilePath).Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                TreeViewModel = new ZipTreeViewModel(
                    stream,
                    IsXmlFile,
                    true,
                    this,
                    _featureManager.AvailableFeatures,
                    _selectedInstrumentTypeProvider);
            }

            RaisePropertyChanged(() => TreeViewModel);
        }

        public void UpdateTreeViewModel()
        {
            TreeViewModel?.Update();
        }

        /// <summary>
        /// File filter handed to the tree. It accepts only names ending in .xml, ignoring case, so
        /// Method.XML passes and method.json does not.
        /// </summary>
        private static bool IsXmlFile(string fileName)
        {
            return fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
        }

        private void SelectedDoubleClicked()
        {
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }

        internal void UpdateFromSelection()
        {
            // Pulls the method back from the shared selection. If there is no method, or the
            // method is not a predefined file, no row is selected.
            var predefinedMethod = _selection.SelectedMethod as PredefinedEvaluationMethodFile;

            if (predefinedMethod == null)
            {
                // Writes the field and not the property, so refreshing from the selection does not
                // call SelectPredefined or DeselectMethod and write back into it.
                _selectedMethod = null;
            }
            else
            {
                _selectedMethod = new PredefinedMethodInfoViewModel(predefinedMethod, _openItemCallback);
            }
            RaisePropertyChanged(() => SelectedMethod);
        }

        void IDirectorySelectionCallback.FolderSelected(List<string> files)
        {
            // Each reported file is read as a method, and files the reader returns null for are
            // dropped, so three files with one unreadable give two rows. ToList makes all the
            // reads happen once, here.
            MethodsInSelectedFolder = files.Select(data =>
                    {
                        var file = _methodReader.ReadMethodFromXml(data);
                        return file;
                    })
                .Where(file => file != null)
                .Select(file => new PredefinedMethodInfoViewModel(file, _openItemCallback))
                .ToList();
            RaisePropertyChanged(() => MethodsInSelectedFolder);
        }

        void IDirectorySelectionCallback.FoldersUpdated()
        {
            // Resets to an empty list rather than null, so bindings see no rows until a folder is
            // chosen again.
            MethodsInSelectedFolder = new List<PredefinedMethodInfoViewModel>();
            RaisePropertyChanged(() => MethodsInSelectedFolder);
        }
    }
}
