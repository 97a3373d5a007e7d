/*
 * Backs the predefined-method tab: it builds a tree over a zip archive whose file name comes from
 * the application settings, lists the XML methods in the folder the tree reports, and mirrors the
 * chosen method into the shared CreateNewEvaluationSelection. The tree calls back through
 * IDirectorySelectionCallback, and the owning view model calls UpdateFromSelection to sync the
 * shown method back from the selection without re-selecting it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.Workflow.Models;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public sealed class SelectPredefinedMethodViewModel : PropertyChangedNotifier, IDirectorySelectionCallback
    {
        /// <summary>
        /// App-settings key whose value is the archive file name, resolved against the
        /// application's base directory.
        /// </summary>
        public const string PredefinedEvaluationMethodsArchiveKey = "PredefinedEvaluationMethodsArchive";

        private readonly CreateNewEvaluationSelection _selection;
        private readonly PredefinedMethodFileReader _methodReader;
        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;
        private readonly IOpenItemCallback _openItemCallback;
        private PredefinedMethodInfoViewModel _selectedMethod;
        private bool _showExtraColumns;

        public SelectPredefinedMethodViewModel(
            CreateNewEvaluationSelection selection,
            PredefinedMethodFileReader methodReader,
            IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback,
            IOpenItemCallback openItemCallback,
            IFeatureManager featureManager)
        {
            _selection = selection;
            _methodReader = methodReader;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;
            _openItemCallback = openItemCallback;

            var fileName = ConfigurationManager.AppSettings.Get(PredefinedEvaluationMethodsArchiveKey);

            // The file is opened read-only with read sharing and closed when the block ends, so
            // ZipTreeViewModel must read all it needs while it is being constructed.
            using (var stream = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)).Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Only entries ending in .xml, in any letter case, count as method files; for
                // example "A.XML" matches and "a.txt" does not.
                TreeViewModel = new ZipTreeViewModel(stream, IsXmlFile, true, this, featureManager.AvailableFeatures);
            }
        }

        private static bool IsXmlFile(string fileName)
        {
            return fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
        }

        public ZipTreeViewModel TreeViewModel { get; private set; }

        /// <summary>
        /// Stays null until the tree reports a selected folder or a folder update.
        /// </summary>
        public List<PredefinedMethodInfoViewModel> MethodsInSelectedFolder { get; private set; }

        public PredefinedMethodInfoViewModel SelectedMethod
        {
            get => _selectedMethod;
            // Setting this from the view writes straight into the shared selection: null
            // deselects, otherwise the wrapped predefined method is selected.
            set
            {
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

        /// <summary>
        /// Double-clicking a row asks the callback to open the currently selected method.
        /// </summary>
        public ICommand DataGridDoubleClickCommand => new DelegateCommand(SelectedDoubleClicked);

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

        private void SelectedDoubleClicked()
        {
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }

        /// <summary>
        /// Writes the backing field instead of the setter so syncing from the selection does not
        /// write back into it; a selection that is not a predefined method file clears the shown
        /// method.
        /// </summary>
        internal void UpdateFromSelection()
        {
            var methodFile = _selection.SelectedMethod as PredefinedEvaluationMethodFile;

            if (methodFile == null)
            {
                _selectedMethod = null;
            }
            else
            {
                _selectedMethod = new PredefinedMethodInfoViewModel(methodFile, _openItemCallback);
            }

            RaisePropertyChanged(() => SelectedMethod);
        }

        #region IDirectorySelectionCallback

        /// <summary>
        /// Each file is read through the method reader; files it returns null for are dropped, so
        /// the list can be shorter than the input.
        /// </summary>
        void IDirectorySelectionCallback.FolderSelected(List<string> files)
        {
            MethodsInSelectedFolder = files.Select(data => _methodReader.ReadMethodFromXml(data))
                .Where(file => file != null)
                .Select(file => new PredefinedMethodInfoViewModel(file, _openItemCallback))
                .ToList();

            RaisePropertyChanged(() => MethodsInSelectedFolder);
        }

        void IDirectorySelectionCallback.FoldersUpdated()
        {
            // Replaced with an empty list rather than null after the tree's folders change.
            MethodsInSelectedFolder = new List<PredefinedMethodInfoViewModel>();
            RaisePropertyChanged(() => MethodsInSelectedFolder);
        }

        #endregion
    }
}
