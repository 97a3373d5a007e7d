/*
 * Wraps one export settings model as an entry in the export list that can be selected and
 * included. The constructor picks a workspace view model from the settings' runtime type,
 * subscribes to its error notifications and refreshes its enabled state. Changes to inclusion,
 * selection and errors go out through the callback and as property change events. HasErrors is
 * always read live from the workspace. Dispose detaches the error handler and disposes the
 * workspace.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportItemViewModel : PropertyChangedNotifier, IDisposable
    {
        /// <summary>
        /// The same instance is passed to the workspace view model created for it, and
        /// IsItemIncluded reads and writes its IsIncluded flag directly.
        /// </summary>
        private readonly EvaluationExportBaseModel _exportSettings;
        /// <summary>
        /// Receives HasErrorsChanged, ItemIncludedChanged and ItemSelected notifications so whoever
        /// supplied it can react to this entry.
        /// </summary>
        private readonly IEvaluationExportItemViewModelCallback _callback;
        private bool _isSelected;
        private bool _disposed;

        public EvaluationExportItemViewModel(EvaluationExportBaseModel exportSettings, string itemName, 
            IEvaluationExportItemViewModelCallback callback)
        {
            _exportSettings = exportSettings;
            _callback = callback;
            ItemName = itemName;

            // Must run before Update, which dereferences WorkspaceViewModel. It also needs
            // ItemName already set, since ItemName is passed to every workspace constructor.
            CreateWorkspaceViewModel();
            Update();
        }

        public EvaluationExportWorkspaceBaseViewModel WorkspaceViewModel { get; private set; }

        private void Update()
        {
            WorkspaceViewModel.UpdateIsWorkspaceEnabled();
        }

        private void CreateWorkspaceViewModel()
        {
            // Type patterns are tested from top to bottom and the first match wins. The kinetics
            // case takes its export type from the model's Purpose instead of a fixed value. If no
            // case matches, WorkspaceViewModel stays null and ExportItemType keeps its default.
            switch (_exportSettings)
            {
                case EvaluationExportAuditTrailModel _:
                    ExportItemType = ExportItemType.AuditTrail;
                    WorkspaceViewModel = new EvaluationExportWorkspaceAuditTrailViewModel(_exportSettings, ItemName);
                    break;

                case EvaluationExportPropertiesModel _:
                    ExportItemType = ExportItemType.Properties;
                    WorkspaceViewModel = new EvaluationExportWorkspacePropertiesViewModel(_exportSettings, ItemName);
                    break;
                
                case EvaluationExportSensorgramModel sensorgram:
                    ExportItemType = ExportItemType.Sensorgram;
                    WorkspaceViewModel = new EvaluationExportWorkspaceSensorgramViewModel(sensorgram, ItemName);
                    break;
                
                case EvaluationExportPlotModel plot:
                    ExportItemType = ExportItemType.Plot;
                    WorkspaceViewModel = new EvaluationExportWorkspacePlotViewModel(plot, ItemName);
                    break;
                
                case EvaluationExportKineticsAffinityModel kinetics:
                    ExportItemType = ConvertToExportItemType(kinetics.Purpose);
                    WorkspaceViewModel = new EvaluationExportWorkspaceKineticsAffinityViewModel(kinetics, ItemName);
                    break;
                
                case EvaluationExportReportPointTableModel _:
                    ExportItemType = ExportItemType.ReportPoint;
                    WorkspaceViewModel = new EvaluationExportWorkspaceReportPointTableViewModel(_exportSettings, ItemName);
                    break;
                
                case EvaluationExportSolventCorrectionModel solventCorrection:
                    ExportItemType = ExportItemType.SolventCorrection;
                    WorkspaceViewModel = new EvaluationExportWorkspaceSolventCorrectionViewModel(solventCorrection, ItemName, false);
                    break;

                case EvaluationExportConcentrationModel concentration:
                    ExportItemType = ExportItemType.Concentration;
                    WorkspaceViewModel = new EvaluationExportWorkspaceConcentrationViewModel(concentration, ItemName);
                    break;

                case EvaluationExportEpitopeBinningModel epitopeBinning:
                    ExportItemType = ExportItemType.EpitopeBinning;
                    WorkspaceViewModel = new EvaluationExportWorkspaceEpitopeBinningViewModel(epitopeBinning, ItemName);
                    break;
            }

            // Subscribes only when a workspace was created; Dispose removes this same handler.
            if (WorkspaceViewModel != null)
            {
                WorkspaceViewModel.ErrorsChanged += ErrorsChangedHandler;
            }
        }

        /// <summary>
        /// Maps the three purposes one to one; for example, Kinetics gives ExportItemType.Kinetics.
        /// Any other value throws ArgumentOutOfRangeException, which escapes the constructor.
        /// </summary>
        private static ExportItemType ConvertToExportItemType(KineticsAffinityPurpose purpose)
        {
            switch (purpose)
            {
                case KineticsAffinityPurpose.KineticsAffinity:
                    return ExportItemType.KineticsAffinity;

                case KineticsAffinityPurpose.Kinetics:
                    return ExportItemType.Kinetics;

                case KineticsAffinityPurpose.Affinity:
                    return ExportItemType.Affinity;

                default:
                    throw new ArgumentOutOfRangeException(nameof(purpose), purpose, null);
            }
        }

        /// <summary>
        /// HasErrors has no backing field, so the workspace's error change is relayed as a
        /// HasErrors change to both the callback and bound views.
        /// </summary>
        private void ErrorsChangedHandler(object sender, DataErrorsChangedEventArgs e)
        {
            _callback.HasErrorsChanged();
            RaisePropertyChanged(() => HasErrors);
        }
        
        public string ItemName { get; }
        
        public ExportItemType ExportItemType { get; private set; }

        public bool IsItemIncluded
        {
            get => _exportSettings.IsIncluded;
            // There is no equality check. Every assignment writes the model, recomputes the
            // workspace's enabled state and notifies the callback, in that order, before raising
            // the change.
            set
            {
                _exportSettings.IsIncluded = value;
                WorkspaceViewModel.UpdateIsWorkspaceEnabled();
                _callback.ItemIncludedChanged();
                RaisePropertyChanged(() => IsItemIncluded);
            }
        }
        
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Skipping unchanged values keeps repeated bindings from firing ItemSelected and
                // HasErrorsChanged again.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;

                // The workspace is told of the new selection and updated before any callback runs,
                // so handlers see its new state.
                WorkspaceViewModel.IsCurrentlySelected = value;
                WorkspaceViewModel.Update();

                // ItemSelected fires only when the entry becomes selected, while HasErrorsChanged
                // below fires on both selecting and deselecting.
                if (IsSelected)
                {
                    _callback.ItemSelected(this);
                }

                _callback.HasErrorsChanged();
                
                RaisePropertyChanged(() => IsSelected);
                RaisePropertyChanged(() => HasErrors);

            }
        }

        public bool HasErrors => WorkspaceViewModel.HasErrors;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls do nothing. The handler is removed before the
        /// workspace is disposed, so the workspace stops referring back to this item.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (WorkspaceViewModel != null)
                {
                    WorkspaceViewModel.ErrorsChanged -= ErrorsChangedHandler;
                    WorkspaceViewModel.Dispose();
                }
            }

            _disposed = true;
        }
    }
}
