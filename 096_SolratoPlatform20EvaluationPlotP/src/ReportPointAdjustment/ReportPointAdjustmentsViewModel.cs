/*
 * Drives the Adjustments settings panel of a plot. For blank subtraction, molecular weight,
 * capture and adjustment for control, it exposes whether each can run, whether it is active, a
 * command or toggle that starts it, and tooltip content. Blank and control dialogs are shown
 * through the plot dialog viewer and tracked in CurrentDialog until HideDialog disposes them.
 * Molecular weight and capture run a dialog view model inside a using block. Every accepted change
 * goes through ApplyAdjustment, which hands the model to PlotModel and then re-raises title,
 * active flags and tooltips.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.MwAdjustment;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.CaptureAndLigandAdjustment;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment
{
    public class ReportPointAdjustmentsViewModel : ExpandableSettingItemViewModelBase
    {
        /// <summary>
        /// In the button texts, the underscore marks the WPF access key.
        /// </summary>
        public const string AffectOthersMessage = "Applying adjustment changes will affect other performed adjustments.";
        public const string ApplyAdjustmentButtonText = "_Apply changes";
        public const string CancelButtonText = "_Cancel";
        /// <summary>
        /// This callback may be null; ShowExcludedData then treats excluded data as shown.
        /// </summary>
        private readonly IShowHideMarkersCallback _showExcludedDataCallback;
        private readonly IReportPointAdjustmentUpdateCallback _reportPointAdjustmentUpdateCallback;
        private readonly IGxPFeature _gxPFeature;
        private readonly IDialogService _dialogService;
        private readonly IPlotDialogViewer _plotDialogService;

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;
        public bool IsBlankAdjustmentsVisible => Model.BlankAdjustmentsFeatureAvailable;

        /// <summary>
        /// Each ...Possible flag needs AreAdjustmentsEnabled and the model's own
        /// AdjustmentPossible. They are only re-raised by UpdateAdjustmentPossibleProperties, never
        /// on their own.
        /// </summary>
        public bool BlankAdjustmentPossible => AreAdjustmentsEnabled && Model.BlankSubtractionModel.AdjustmentPossible;
        
        public bool BlankAdjustmentsActive
        {
            get { return Model.BlankAdjustmentsActive; }
            // The value reaches the model only after the user confirms. If the user declines, the
            // model keeps its old state and no change is raised.
            set { ApplyAdjustmentActive(Model.BlankSubtractionModel, value); }
        }

        public bool MwAdjustmentPossible => AreAdjustmentsEnabled && Model.MwAdjustmentModel.AdjustmentPossible;

        public bool MwAdjustmentsActive
        {
            get { return Model.MwAdjustmentsActive; }
            // The assigned value is ignored. Setting this toggle either way opens the
            // molecular-weight dialog, and the getter then reports whatever the model holds
            // afterwards.
            set { DoMw(); }
        }

        public bool CaptureAdjustmentPossible => AreAdjustmentsEnabled && Model.CaptureAdjustmentModel.AdjustmentPossible;

        public bool CaptureAdjustmentsActive
        {
            get { return Model.CaptureAdjustmentsActive; }
            // As with the molecular-weight toggle, the assigned value is ignored and the capture
            // dialog is opened.
            set { DoCaptureAdjustment(); }
        }

        public bool AdjustmentForControlPossible => AreAdjustmentsEnabled && Model.AdjustmentForControlModel.AdjustmentPossible;

        public bool AdjustmentForControlAdjustmentsActive
        {
            get { return Model.AfcAdjustmentsActive; }
            // Same confirm-then-apply path as the blank toggle, through ApplyAdjustmentActive.
            set { ApplyAdjustmentActive(Model.AdjustmentForControlModel, value); }
        }

        public ICommand BlankSubtractionCorrectionCommand
        {
            get
            {
                // A new command is created on every get. It has no CanExecute, so it stays
                // executable whatever BlankAdjustmentPossible says.
                return new DelegateCommand(DoBlankSubtraction);
            }
        }

        /// <summary>
        /// Re-raises the availability flags. They are computed from the left axis and its selected
        /// report point, and nothing else notifies them when that selection changes.
        /// </summary>
        public void UpdateInjectReportPointSelection()
        {
            UpdateAdjustmentPossibleProperties();
        }

        public bool AreAdjustmentsEnabled
        {
            get
            {
                // With no left axis, there is no report point to adjust.
                if (PlotModel?.LeftAxis == null)
                {
                    return false;
                }

                // Adjustments apply only to a report-point axis not showing the adjusted response and
                // with a report point selected; the result then depends on that point having an
                // injection.
                if (PlotModel?.LeftAxis?.AxisSource == AxisSource.ReportPoint &&
                    PlotModel?.LeftAxis?.SelectedResponseType != ResponseType.AdjustedResponse &&
                    PlotModel.LeftAxis.SelectedReportPoint != null)
                {
                    // Example: a report-point axis showing a non-adjusted response, whose selected
                    // point has no injection, yields false.
                    return PlotModel.LeftAxis.SelectedReportPoint.HasInjection;
                }

                return false;
            }
        }

        private void DoBlankSubtraction()
        {
            ShowDialog(CreateBlankSubtractionDialogViewModel());
        }

        private BlankSubtractionDialogViewModel CreateBlankSubtractionDialogViewModel()
        {
            // This injection tooltip is built only for the blank subtraction dialog; the control
            // dialog gets none.
            var injectionTooltip = new CurveTooltip(Model.CurveTooltipInjectionDataProvider);
            return new BlankSubtractionDialogViewModel(
                Model.BlankSubtractionModel,
                ShowExcludedData(),
                _dialogService,
                () =>
                {
                    // The adjustment is applied before hiding. The dialog view model is therefore
                    // disposed only after PlotModel has taken the change and the notifications
                    // have run.
                    ApplyAdjustment(Model.BlankSubtractionModel);
                    HideDialog();
                },
                HideDialog,
                _gxPFeature,
                Model,
                injectionTooltip);
        }

        public ICommand MoleculeWeightAdjustmentCommand
        {
            // CanExecute re-reads MwAdjustmentPossible each time it is queried.
            get { return new DelegateCommand(DoMw, () => MwAdjustmentPossible); }
        }

        private void DoMw()
        {
            // Unlike DoCaptureAdjustment, this shows the busy cursor before the dialog view model
            // is created.
            BusyMouseCursor.Show();
            // The dialog view model is disposed when the block exits, whether or not the
            // adjustment was accepted.
            using (var dialog = new MwAdjustmentViewModel(Model.MwAdjustmentModel, _dialogService))
            {
                // A false result skips ApplyAdjustment, so the plot, title and tooltips are left
                // as they were.
                if (dialog.DoMwAdjustment())
                {
                    ApplyAdjustment(Model.MwAdjustmentModel);
                }
            }
        }

        public ICommand CaptureAdjustmentCommand
        {
            get
            {
                return new DelegateCommand(DoCaptureAdjustment, () => CaptureAdjustmentPossible);
            }
        }

        private void DoCaptureAdjustment()
        {
            using (var dialog = new CaptureAdjustmentViewModel(Model.CaptureAdjustmentModel, _dialogService))
            {
                if (dialog.DoCaptureAdjustment())
                {
                    ApplyAdjustment(Model.CaptureAdjustmentModel);
                }
            }
        }

        public ICommand AdjustmentForControlCommand
        {
            get
            {
                return new DelegateCommand(DoAdjustmentForControl);
            }
        }

        private bool ShowExcludedData()
        {
            // A missing callback counts as excluded data being shown.
            return _showExcludedDataCallback == null || _showExcludedDataCallback.IsExcludedDataShown;
        }

        private void DoAdjustmentForControl()
        {            
            ShowDialog(CreaAdjustmentForControlDialogViewModel());
        }

        private AdjustmentForControlDialogViewModel CreaAdjustmentForControlDialogViewModel()
        {
            return new AdjustmentForControlDialogViewModel(
                Model.AdjustmentForControlModel,
                ShowExcludedData(),
                _dialogService,
                () =>
                {
                    ApplyAdjustment(Model.AdjustmentForControlModel);
                    HideDialog();
                },
                HideDialog,
                _gxPFeature,
                Model);
        }

        /// <summary>
        /// Shared by the blank and adjustment-for-control toggles. UseAdjustments is written only
        /// after confirmation; then the change is applied and all notifications are raised.
        /// </summary>
        private void ApplyAdjustmentActive(AdjustedModelBase model, bool useAdjustment)
        {
            if (!PrepairAndConfirmAdjustment(model))
            {
                return;
            }

            model.UseAdjustments = useAdjustment;
            ApplyAdjustment(model);
        }

        private bool PrepairAndConfirmAdjustment(AdjustedModelBase model)
        {
            // These two preparation calls run before the user is asked. They are not undone if the
            // user then declines.
            model.AssignLocalReportPoints();
            model.ControlAndResetReportPointToView();
            // A false result makes the caller return without touching UseAdjustments.
            return ReportPointAdjustmentViewModelBase.GetConfirmationFromUser(model, _dialogService);
        }

        public void ApplyAdjustment(AdjustedModelBase model)
        {
            // The order matters: the plot model must hold the adjustment first, because the title,
            // active flags and tooltip getters read model state during the notifications.
            PlotModel.ApplyAdjustment(model);
            UpdateAndRaiseAllLocalEvents();
        }

        /// <summary>
        /// Read through PlotModel on every access, so it always reflects the plot's current
        /// ReportPointAdjustmentModel instance.
        /// </summary>
        private ReportPointAdjustmentModel Model => PlotModel.ReportPointAdjustmentModel;

        private PlotModel PlotModel { get; }

        public ReportPointAdjustmentsViewModel(PlotModel model,
                                               IDialogService dialogService,
                                               IPlotDialogViewer plotDialogService,
                                               IShowHideMarkersCallback showExcludedDataCallback,
                                               IGxPFeature gxPFeature,
                                               IReportPointAdjustmentUpdateCallback reportPointAdjustmentUpdateCallback)
            : base("Adjustments")
        {
            _showExcludedDataCallback = showExcludedDataCallback;
            _gxPFeature = gxPFeature;
            PlotModel = model;
            _dialogService = dialogService;
            _plotDialogService = plotDialogService;
            _reportPointAdjustmentUpdateCallback = reportPointAdjustmentUpdateCallback;

            // Replaces the base title passed above right away, so a new panel already shows
            // Applied or None.
            UpdateTitle();
        }

        public void UpdateAfterFilterChanged()
        {
            UpdateAdjustmentPossibleProperties();
        }

        private void UpdateAdjustmentPossibleProperties()
        {
            // AreAdjustmentsEnabled is raised as well, because all four flags depend on it.
            RaisePropertyChanged(() => BlankAdjustmentPossible);
            RaisePropertyChanged(() => MwAdjustmentPossible);
            RaisePropertyChanged(() => CaptureAdjustmentPossible);
            RaisePropertyChanged(() => AdjustmentForControlPossible);
            RaisePropertyChanged(() => AreAdjustmentsEnabled);
        }

        public void UpdateAllProperties()
        {
            // Title is an assigned value, not computed on read, so it is refreshed explicitly
            // after the general raise.
            RaiseAllPropertiesChanged();
            UpdateTitle();
        }

        internal void UpdateAndRaiseAllLocalEvents()
        {
            // Every applied change ends here. The external callback runs before this panel's own
            // bindings are refreshed.
            BusyMouseCursor.Show();
            // This callback is used without a null check, unlike the excluded-data callback, so it
            // must be supplied.
            _reportPointAdjustmentUpdateCallback.ReportPointAdjustmentChanged();
            UpdateTitle();
            UpdateAvailableAdjustments();
            // The tooltip row lists are built anew on each get; raising these makes the view read
            // fresh rows.
            RaisePropertyChanged(() => BlankToolTipHeader);
            RaisePropertyChanged(() => BlankToolTipTableRows);
            
            RaisePropertyChanged(() => MolecularWeightTooltip);
            RaisePropertyChanged(() => CaptureLigandTooltip);

            RaisePropertyChanged(() => AdjustmentForControlToolTipHeader);
            RaisePropertyChanged(() => AdjustmentForControlToolTipTableRows);
        }

        internal void UpdateTitle()
        {
            // Example: when AnyAdjustmentActive is true, the title reads "Adjustments: Applied";
            // otherwise it reads "Adjustments: None".
            Title = "Adjustments: " + (PlotModel.ReportPointAdjustmentModel.AnyAdjustmentActive ? "Applied" : "None");
        }

        public void UpdateAvailableAdjustments()
        {
            // Only the active flags are raised here, not the ...Possible flags.
            RaisePropertyChanged(() => BlankAdjustmentsActive);
            RaisePropertyChanged(() => MwAdjustmentsActive);
            RaisePropertyChanged(() => CaptureAdjustmentsActive);
            RaisePropertyChanged(() => AdjustmentForControlAdjustmentsActive);
        }

        /// <summary>
        /// Holds the dialog opened through ShowDialog so HideDialog can dispose it. It is null when
        /// none is open, and the molecular-weight and capture dialogs are never stored here.
        /// </summary>
        private ValidatingViewModel CurrentDialog { get; set; }

        public string BlankToolTipHeader
        {
            get
            {
                return BlankAdjustmentsActive ? "Blank subtraction is applied" : "Click to apply blank subtraction";
            }
        }
        public List<BlankSubtractionToolTipTableRowViewModel> BlankToolTipTableRows
        {
            get
            {
                // Maps every row of the blank subtraction table, with no filtering, to a new row
                // view model. Flow cells become display names here.
                return Model.BlankSubtractionModel.TableModel.Items.Select(blankSubtractionTableRowModel => new BlankSubtractionToolTipTableRowViewModel(
                    blankSubtractionTableRowModel.Channel, 
                    blankSubtractionTableRowModel.CurveSelection,
                    blankSubtractionTableRowModel.FlowCell.ToDisplayName(),
                    blankSubtractionTableRowModel.Ligand,
                    blankSubtractionTableRowModel.SelectedBlank,
                    blankSubtractionTableRowModel.SelectedSubtractionType)).ToList();
            }
        }

        public string MolecularWeightTooltip => Model.MwAdjustmentModel.AdjustmentSettingsAsString;

        public string CaptureLigandTooltip => Model.CaptureAdjustmentModel.AdjustmentSettingsAsString;

        public string AdjustmentForControlToolTipHeader
        {
            get
            {
                return AdjustmentForControlAdjustmentsActive ? "Adjustment for controls is applied" : "Click to apply adjustment for control";
            }
        }
        public List<AdjustmentForControlToolTipTableRowViewModel> AdjustmentForControlToolTipTableRows
        {
            get
            {
                // Same mapping for the control table, except the fit enums are turned into text
                // inside the row constructor.
                return Model.AdjustmentForControlModel.TableModel.Items.Select(adjustmentForControlTableRowModel => new AdjustmentForControlToolTipTableRowViewModel(
                    adjustmentForControlTableRowModel.Channel, 
                    adjustmentForControlTableRowModel.CurveSelection,
                    adjustmentForControlTableRowModel.FlowCell.ToDisplayName(),
                    adjustmentForControlTableRowModel.Ligand,
                    adjustmentForControlTableRowModel.SelectedReportPoint,
                    adjustmentForControlTableRowModel.SelectedPositiveControl, 
                    adjustmentForControlTableRowModel.SelectedPositiveFit,
                    adjustmentForControlTableRowModel.SelectedNegativeControl,
                    adjustmentForControlTableRowModel.SelectedNegativeFit)).ToList();
            }
        }

        private void ShowDialog(ValidatingViewModel dialogViewModel)
        {
            // Set before showing, so HideDialog, which the dialog's apply and cancel callbacks
            // call, can find and dispose it.
            CurrentDialog = dialogViewModel;
            _plotDialogService.ShowDialog(dialogViewModel);
        }

        private void HideDialog()
        {
            // The viewer may be null. The dialog is still disposed and the reference cleared, and
            // with no dialog open only the viewer's HideDialog runs.
            _plotDialogService?.HideDialog();
            CurrentDialog?.Dispose();
            CurrentDialog = null;
        }

        public void UpdateAfterExternalChanges()
        {
            // Any open blank or control dialog is closed and disposed before every property is
            // re-raised.
            HideDialog();
            UpdateAllProperties();
        }
    }
}
