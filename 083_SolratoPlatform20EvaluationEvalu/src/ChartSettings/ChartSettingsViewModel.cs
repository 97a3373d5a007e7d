/*
 * Drives the chart settings panel: it builds an AxisScaleViewModel for the X and Y scales of a
 * ChartSettingsModel and, when a right-axis model is given, a third one, all sharing one
 * ChartZooming and one callback. Selection state comes from an ISelectionModel whose change event
 * is turned into IsAnythingSelected notifications. Legend placement is converted by member name
 * between the model's enum and the chart's enum. Every constructor chains to the five-argument
 * one. SelectableCurvesAdaptor lets a SelectableCurves instance serve as that ISelectionModel.
 * Dispose releases the axis view models and the selection subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

#pragma warning disable 1591

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ChartSettingsViewModel :
        ValidationBase,
        IChartLegendSettingsViewModel
    {
        private readonly ChartSettingsModel _model;
        private readonly ISelectionModel _selection;
        /// <summary>
        /// Dragging starts in zoom mode.
        /// </summary>
        private ChartDragMode _dragMode = ChartDragMode.Zoom;
        /// <summary>
        /// _fieldName backs RightAxisVisible, which is independent of whether RightAxis was
        /// created.
        /// </summary>
        private bool _fieldName;
        private bool _disposed;

        /// <summary>
        /// Plain auto-property: setting it raises no change notification.
        /// </summary>
        public bool IsExpanded { get; set; }
        public AxisScaleViewModel XAxis { get; }
        public AxisScaleViewModel YAxis { get; }
        public AxisScaleViewModel RightAxis { get; }

        public bool RightAxisVisible
        {
            get { return _fieldName; }
            set { SetAndRaise(value, () => RightAxisVisible, ref _fieldName); }
        }

        /// <summary>
        /// Created once per view model and handed to every axis, so all axes act on the same zoom
        /// state.
        /// </summary>
        public ChartZooming Zooming { get; } = new ChartZooming();

        public ICommand ZoomOutCommand
        {
            get
            {
                // Each read returns a new DelegateCommand instance.
                return
                    new DelegateCommand(
                        () => Zooming.ZoomOutToShowMax());
            }
        }

        public bool IsAnythingSelected
        {
            get { return _selection.IsAnythingSelected; }
        }

        public ICommand DeselectAllCommand
        {
            get
            {
                return new DelegateCommand(
                    () => _selection.DeselectAll());
            }
        }

        public ChartDragMode DragMode
        {
            get
            {
                return _dragMode;
            }

            set
            {
                if (_dragMode == value)
                {
                    return;
                }

                _dragMode = value;
                RaisePropertyChanged(()=>DragMode);
            }
        }

        /// <summary>
        /// Constructors without a callback end up passing a NullAxisSettingCallback, and those
        /// without a right-axis model pass null for it.
        /// </summary>
        public ChartSettingsViewModel(
            ChartSettingsModel model,
            SelectableCurves selection,
            IGxPFeature gxPFeature)
            :this(
                model, 
                new SelectableCurvesAdaptor(selection),
                gxPFeature)
        {}

        public ChartSettingsViewModel(
            ChartSettingsModel model,
            SelectableCurves selection,
            IAxisSettingCallback callback,
            IGxPFeature gxPFeature)
            : this(
                model,
                null,
                new SelectableCurvesAdaptor(selection),
                callback,
                gxPFeature)
        { }

        public ChartSettingsViewModel(
            ChartSettingsModel model,
            ISelectionModel selection,
            IGxPFeature gxPFeature)
            : this(model, null, selection, gxPFeature)
        {
        }

        public ChartSettingsViewModel(
            ChartSettingsModel model,
            IAxisScaleModel right,
            ISelectionModel selection,
            IGxPFeature gxPFeature)
            : this(
                   model,
                   right,
                   selection,
                   new NullAxisSettingCallback(),
                   gxPFeature)
        {
        }

        public ChartSettingsViewModel(
            ChartSettingsModel model,
            ISelectionModel selection,
            IAxisSettingCallback callback,
            IGxPFeature gxPFeature)
          : this(
            model,
            null,
            selection,
            callback,
            gxPFeature)
        {
        }

        public ChartSettingsViewModel(
            ChartSettingsModel model,
            IAxisScaleModel right,
            ISelectionModel selection,
            IAxisSettingCallback callback,
            IGxPFeature gxPFeature)
        {
            // GxPFeature is assigned before the axes are built because they receive it through
            // this property.
            _model = model;
            _selection = selection;
            GxPFeature = gxPFeature;

            XAxis = new AxisScaleViewModel(model.XAxisScale, Zooming, callback, GxPFeature);
            YAxis = new AxisScaleViewModel(model.YAxisScale, Zooming, callback, GxPFeature);
            // RightAxis stays null without a right-axis model, so callers must check it, as
            // Dispose does.
            if (right != null)
            {
                RightAxis = new AxisScaleViewModel(right, Zooming, callback, GxPFeature);
            }

            // Removed again in Dispose.
            _selection.SelectionChanged += OnSelectionChanged;
        }

        public IGxPFeature GxPFeature { get; }
        public bool IsLocked => GxPFeature.IsLocked;
        public bool IsLockable => GxPFeature.IsLockable;

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(()=>IsAnythingSelected);
        }

        public void PropertiesUpdated()
        {
            // Signals that all properties may have changed, so bindings re-read the values from
            // _model.
            RaiseAllPropertiesChanged();
        }

        public ChartLegendPosition LegendPlacement
        {
            get
            {
                // MapByName converts between the two enum types by member name.
                return _model.LegendPlacementLocation.MapByName<ChartLegendPosition>();
            }

            set
            {
                // Converted first so the comparison is made in the model's enum type and an
                // unchanged value raises nothing.
                var placementValue = value.MapByName<LegendPlacementLocation>();
                if (_model.LegendPlacementLocation == placementValue)
                {
                    return;
                }

                _model.LegendPlacementLocation = placementValue;
                RaisePropertyChanged(()=>LegendPlacement);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<XAxis>k__BackingField",
            Justification = "It is disposed. False warning.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<YAxis>k__BackingField",
            Justification = "It is disposed. False warning.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<RightAxis>k__BackingField",
            Justification = "It is disposed. False warning.")]
        protected override void Dispose(bool disposing)
        {
            // The guard makes the axis disposal and unsubscription happen once, while base.Dispose
            // still runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    XAxis.Dispose();
                    YAxis.Dispose();
                    RightAxis?.Dispose();
                    _selection.SelectionChanged -= OnSelectionChanged;
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }

        public void ZoomOutIfNotZoomed()
        {
            // Keeps a user's zoom; only an unzoomed chart is zoomed out to show everything.
            if (Zooming.IsZoomed)
            {
                return;
            }
            
            Zooming.ZoomOutToShowMax();
        }
    }

    /// <summary>
    /// Presents SelectableCurves as an ISelectionModel; items pass through as object and are cast
    /// back to ICurveModel.
    /// </summary>
    public class SelectableCurvesAdaptor : ISelectionModel
    {
        private readonly SelectableCurves _curves;
        public bool IsAnythingSelected => _curves.Selected.Any();

        public event EventHandler SelectionChanged;

        public SelectableCurvesAdaptor(SelectableCurves curves)
        {
            _curves = curves;
            _curves.SelectionChanged +=
                (sender, args) =>
                    {
                        // Re-raised with the adaptor as sender and EventArgs.Empty, whatever the
                        // source event carried.
                        SelectionChanged?.Invoke(this, EventArgs.Empty);
                    };
        }

        public void DeselectAll()
        {
            // Selecting an empty sequence clears the selection.
            _curves.SetSelected(Enumerable.Empty<ICurveModel>());
        }

        public void SetSelected(IEnumerable<object> newSelection)
        {
            // Cast<ICurveModel> throws InvalidCastException once an enumerated item isn't an
            // ICurveModel.
            _curves.SetSelected(newSelection.Cast<ICurveModel>());
        }

        public bool IsSelected(object item)
        {
            // An item that isn't a curve simply reports false.
            return _curves.Selected.Contains(item);
        }
    }

#pragma warning restore 1591
}
