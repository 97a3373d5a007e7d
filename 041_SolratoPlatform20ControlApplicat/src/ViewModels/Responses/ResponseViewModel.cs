/*
 * Drives the response readout panel. It shows rows for the current readings, taken from the curve
 * selection, and for the saved reading groups, flattened into one list. Save, remove-latest and
 * remove-all go to the ResponseModel, which returns a SaveResult. A failure is reported in a
 * message box, then the saved rows are rebuilt and the commands re-query whether they can run.
 * SetSelection and Refresh rebuild the current rows. UpdateActiveReadingPoint instead updates
 * those rows in place, so it relies on them matching the model's current curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.ApplicationManagement.Models.Responses;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Environment = System.Environment;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Responses
{
    public sealed class ResponseViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Each copy request stores a new object, so the value always differs from the previous
        /// one. The object's contents carry no meaning.
        /// </summary>
        private readonly PropertyChangeProperty<object> _copyAllRows;
        private readonly PropertyChangeProperty<string> _comment;

        public ResponseViewModel(ResponseModel model, IDialogService dialogService, MethodMode mode, string comment)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            Mode = mode;
            // A null or empty comment both start as "".
            _comment = !string.IsNullOrEmpty(comment) ? CreateProperty(comment, nameof(Comment)) :  CreateProperty("", nameof(Comment));
            _copyAllRows = CreateProperty<object>(new object(), nameof(CopyAllRows));
            CurrentReadings = Enumerable.Empty<ResponseTableRowMk2>();
            SavedReadings = Enumerable.Empty<ResponseTableRowMk2>();
            // These predicates are re-evaluated only when the refresh methods call
            // RaiseCanExecuteChanged.
            SaveCurrentReading = new DelegateCommand(SaveReadings, HasAnySelectionAndAllowsModification);
            RemoveLatest = new DelegateCommand(RemoveLastReadingGroup, HasAnyGroupAndAllowsModification);
            RemoveAll = new DelegateCommand(RemoveAllReadingGroup, HasAnyGroupAndAllowsModification);
            CopyTable = new DelegateCommand(CopyAllRowsInTable, HasAnyGroup);
            // Loads the saved rows up front so the remove and copy commands start in the correct
            // enabled state.
            RefreshSavedReadings();
        }

        private ResponseModel Model { get; }
        public IDialogService DialogService { get; }
        public MethodMode Mode { get; }

        public IEnumerable<ResponseTableRowMk2> CurrentReadings { get; private set; }
        public IEnumerable<ResponseTableRowMk2> SavedReadings { get; private set; }

        public bool AreSavedReadingsVisible
        {
            get { return SavedReadings.Any(); }
        }

        public DelegateCommand SaveCurrentReading { get; }
        public DelegateCommand RemoveLatest { get; }

        public DelegateCommand RemoveAll { get; }

        public DelegateCommand CopyTable { get; }

        public object CopyAllRows
        {
            get => _copyAllRows.Value;
            set => _copyAllRows.Value = value;
        }

        public ResponseTableRowMk2 LastRow => SavedReadings.LastOrDefault();
        
        public string Comment
        {
            get => _comment.Value;
            set => _comment.Value = value;
        }

        public bool AllowModification => Model.AllowsModification;

        /// <summary>
        /// Returns null while modification is allowed, so a binding shows no message in that case.
        /// </summary>
        public string NoModificationAllowedMessage => AllowModification ? null : "Not available for regulated runs";

        private void SaveReadings()
        {
            SaveResult result = Model.SaveCurrentReadings(Comment);
            // The comment is cleared only on success. On failure it is kept so the user can try
            // again.
            if (result == SaveResult.Success)
                Comment = "";
            ShowDialogIfModificationFailed(result, "save readout");
            // The saved rows are rebuilt whatever the result, so the table matches what the model
            // now holds.
            RefreshSavedReadings();

            if (result == SaveResult.Success)
                RaisePropertyChanged(nameof(LastRow));
        }

        private void ShowDialogIfModificationFailed(SaveResult result, string operation)
        {
            switch (result)
            {
                case SaveResult.Success:
                    return;

                case SaveResult.UpdateConflict:
                    DialogService.ShowMessageBoxInfo("Another user is also editing this run. " +
                                                     Environment.NewLine + "Try reopening the run if you want to make changes to readouts.");
                    return;

                case SaveResult.DatabaseError:
                    DialogService.ShowMessageBoxInfo("Failed to " + operation + " because the database did not respond.");
                    return;

                case SaveResult.UnknownError:
                    DialogService.ShowMessageBoxInfo("Failed to " + operation + " because of an unknown error. " +
                                                     Environment.NewLine + "Try reopening the run if you want to make changes to readouts.");
                    return;

                default:
                    // Any SaveResult value not handled above throws.
                    throw new ArgumentOutOfRangeException(result.ToString());
            }
        }

        private void RemoveLastReadingGroup()
        {
            // With no saved group, nothing is confirmed or removed, but the rows are still
            // refreshed.
            var readingGroup = Model.AllSavedReadings.LastOrDefault();
            if (readingGroup != null && ConfirmDelete("last readout"))
            {
                SaveResult result = Model.RemoveReadingGroups(new[] {readingGroup});
                ShowDialogIfModificationFailed(result, "remove last readout");
            }
            RefreshSavedReadings();
        }

        private void RemoveAllReadingGroup()
        {
            if (!ConfirmDelete("readouts"))
                return;

            SaveResult result = Model.RemoveReadingGroups(Model.AllSavedReadings);
            ShowDialogIfModificationFailed(result, "remove readouts");
            RefreshSavedReadings();
        }

        private bool ConfirmDelete(string readout)
        {
            // A confirmation prompt appears only in RunProtocol mode. In any other mode the
            // deletion proceeds without asking.
            return Mode != MethodMode.RunProtocol ||
                   DialogService.ShowMessageBoxOkCancel("The " + readout + " will be permanently removed.") ==
                   DialogResponse.OK;
        }

        private void CopyAllRowsInTable()
        {
            // Assigns a new object, which is the only signal a copy was requested.
            CopyAllRows = new object();
        }

        private bool HasAnyGroupAndAllowsModification()
        {
            return AllowModification && HasAnyGroup();
        }

        private bool HasAnyGroup()
        {
            return Model.AllSavedReadings.Any();
        }

        private bool HasAnySelectionAndAllowsModification()
        {
            return AllowModification && Model.CurrentReadings.Any();
        }


        public void UpdateActiveReadingPoint(ResponseReadingTime readingTime)
        {
            Model.SetActiveReadingPoint(readingTime);
            // ToDictionary throws on duplicate curve names. The indexer below throws if a row's
            // curve is missing from the model's current readings.
            Dictionary<string, CurveResponseReading> readingsByCurve = Model.CurrentReadings.ToDictionary(r => r.CurveName);
            foreach (ResponseTableRowMk2 row in CurrentReadings)
                row.SetReading(readingsByCurve[row.CurveName]);
        }

        private void RefreshSavedReadings()
        {
            // Flattens the groups in order and flags a row when it equals its group's LastReading.
            // Groups of 3 and 2 give 5 rows, with the third and fifth flagged.
            SavedReadings = Model.AllSavedReadings.SelectMany(responseGroup =>
                responseGroup.Select(response => new ResponseTableRowMk2(response, response == responseGroup.LastReading)))
                .ToList();
            RaisePropertyChanged(nameof(SavedReadings));
            RaisePropertyChanged(nameof(AreSavedReadingsVisible));
            RemoveAll.RaiseCanExecuteChanged();
            RemoveLatest.RaiseCanExecuteChanged();
            CopyTable.RaiseCanExecuteChanged();
        }

        private void RefreshCurrentSelectedCurves()
        {
            // Current rows are never flagged as the last row of a group.
            CurrentReadings = Model.CurrentReadings.Select(response => new ResponseTableRowMk2(response, false)).ToList();
            RaisePropertyChanged(nameof(CurrentReadings));
            SaveCurrentReading.RaiseCanExecuteChanged();
        }

        public void Refresh()
        {
            RefreshSavedReadings();
            RefreshCurrentSelectedCurves();
            // Raised after both lists are rebuilt, so every bound property reads the new state.
            RaiseAllPropertiesChanged();
        }

        internal void SetSelection(IEnumerable<CurveModel> curves)
        {
            Model.SetSelection(curves);
            // The model is updated first so the rebuilt rows come from the new selection.
            RefreshCurrentSelectedCurves();
        }
    }
}
