/*
 * Base for export workspaces. It keeps an export section's settings model and display name and
 * derives whether the workspace is enabled from the model's inclusion flag. It also offers
 * overridable update, error and dispose hooks for derived workspaces.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public class EvaluationExportWorkspaceBaseViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly EvaluationExportBaseModel _exportSettings;
        private bool _disposed;
        public string ItemName { get; private set; }

        /// <summary>
        /// Read from the model on each access, but no notification is raised when the model
        /// changes; UpdateIsWorkspaceEnabled must be called after IsIncluded changes so that
        /// bindings refresh.
        /// </summary>
        public bool IsWorkspaceEnabled => _exportSettings.IsIncluded;

        public bool IsCurrentlySelected { get; set; }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public EvaluationExportWorkspaceBaseViewModel(EvaluationExportBaseModel exportSettings, string itemName)
        {
            _exportSettings = exportSettings;
            ItemName = itemName;
            RaisePropertyChanged(() => ItemName);
            RaisePropertyChanged(() => IsWorkspaceEnabled);
        }

        public void UpdateIsWorkspaceEnabled()
        {
            RaisePropertyChanged(() => IsWorkspaceEnabled);
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Reports no errors by default. Subclasses can override it and call OnErrorsChanged to
        /// raise ErrorsChanged.
        /// </summary>
        public virtual bool HasErrors => false;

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
            // Only marks the instance as disposed; overrides can release more.
            if (_disposed)
            {
                return;
            }
            _disposed = true;
        }
    }
}
