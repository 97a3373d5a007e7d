/*
 * Base view model for one entry of the export workspace. It keeps the entry's export settings and
 * exposes the display name and whether the settings mark the entry as included. It also offers
 * virtual Update and HasErrors hooks for subclasses, and OnErrorsChanged lets subclasses raise
 * ErrorsChanged when their validation changes.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceBaseViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly EvaluationExportBaseModel _exportSettings;
        private bool _disposed;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public EvaluationExportWorkspaceBaseViewModel(EvaluationExportBaseModel exportSettings, string itemName)
        {
            _exportSettings = exportSettings;
            ItemName = itemName;
            RaisePropertyChanged(() => ItemName);
            RaisePropertyChanged(() => IsWorkspaceEnabled);
        }

        public string ItemName { get; private set; }

        /// <summary>
        /// Read from the settings each time it is accessed, so after IsIncluded changes,
        /// UpdateIsWorkspaceEnabled must be called for bound views to refresh.
        /// </summary>
        public bool IsWorkspaceEnabled => _exportSettings.IsIncluded;

        public bool IsCurrentlySelected { get; set; }

        public void UpdateIsWorkspaceEnabled()
        {
            RaisePropertyChanged(() => IsWorkspaceEnabled);
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// There is no validation at this level; entries without their own checks report no errors.
        /// </summary>
        public virtual bool HasErrors
        {
            get { return false; }
        }

        protected void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }
    }
}
