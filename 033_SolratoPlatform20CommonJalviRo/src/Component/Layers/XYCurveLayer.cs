/*
 * Draws curves given as separate X and Y value lists and lets the user select them by click or by
 * area. The Curves setter rewires change subscriptions and rebuilds one visual per curve.
 * Selection updates replace SelectedCurves with a new list, so the change callback can invalidate
 * the affected visuals. In draw order, selected curves come last, so they paint over unselected
 * ones.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    /// <summary>
    /// Draws one or more line plots.
    /// </summary>
    public class XyCurveLayer : ChartCurveLayerBase<IXyCurve>
    {
        public static readonly DependencyProperty CurvesProperty = DependencyProperty.Register(nameof(Curves),
            typeof(List<IXyCurve>), typeof(XyCurveLayer),
            new PropertyMetadata(new List<IXyCurve>(), OnCurvesChanged));

        public List<IXyCurve> Curves
        {
            get => (List<IXyCurve>) GetValue(CurvesProperty);
            set => SetValue(CurvesProperty, value);
        }

        public static readonly DependencyProperty SelectionColorProperty = DependencyProperty.Register(
            nameof(SelectionColor), typeof(Brush), typeof(XyCurveLayer),
            new PropertyMetadata(new SolidColorBrush(SystemColors.ActiveCaptionColor)));

        public Brush SelectionColor
        {
            get => (Brush) GetValue(SelectionColorProperty);
            set => SetValue(SelectionColorProperty, value);
        }

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode), typeof(ChartSelectionMode), typeof(XyCurveLayer),
            new PropertyMetadata(ChartSelectionMode.ToggleOnClick));

        public ChartSelectionMode SelectionMode
        {
            get => (ChartSelectionMode) GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public static readonly DependencyProperty SelectedCurvesProperty = DependencyProperty.Register(
            nameof(SelectedCurves),
            typeof(List<IXyCurve>),
            typeof(XyCurveLayer), new FrameworkPropertyMetadata(new List<IXyCurve>(),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectionChanged));

        public List<IXyCurve> SelectedCurves
        {
            get => (List<IXyCurve>) GetValue(SelectedCurvesProperty);
            set => SetValue(SelectedCurvesProperty, value);
        }


        protected override IEnumerable<IXyCurve> AllCurves() => Curves;

        /// <summary>
        /// Toggling removes a selected curve and adds an unselected one. List.Remove drops only the
        /// first equal entry, so a curve listed twice stays selected after one toggle. LastClicked
        /// keeps just the clicked curve, and any other mode without Ctrl changes nothing.
        /// </summary>
        protected override void CurveSelected(IXyCurve selectedCurve)
        {
            // Ctrl forces toggling whatever the mode.
            if (SelectionMode == ChartSelectionMode.ToggleOnClick || Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                // A copy is edited and assigned because setting the same list reference again
                // would not fire OnSelectionChanged.
                var selection = SelectedCurves.ToList();
                if (selection.Contains(selectedCurve))
                {
                    selection.Remove(selectedCurve);
                }
                else
                {
                    selection.Add(selectedCurve);
                }

                SelectedCurves = selection;
            }
            else if (SelectionMode == ChartSelectionMode.LastClicked)
            {
                SelectedCurves = new List<IXyCurve> {selectedCurve};
            }
        }

        /// <summary>
        /// Merges an area selection into the current one. Curves already selected are skipped, so
        /// nothing is ever removed. ToList snapshots the filter before AddRange mutates the list it
        /// reads from.
        /// </summary>
        protected override void CurvesSelected(IEnumerable<IXyCurve> newSelection)
        {
            var currentSelection = SelectedCurves.ToList();
            currentSelection.AddRange(newSelection.Where(c => !currentSelection.Contains(c)).ToList());
            SelectedCurves = currentSelection;
        }

        private static void OnCurvesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var curveLayer = (XyCurveLayer) obj;
            // Null old or new lists are treated as empty, so no handler is left attached to curves
            // that were removed.
            foreach (var curve in (List<IXyCurve>) args.OldValue ?? new List<IXyCurve>())
            {
                curve.PropertyChanged -= curveLayer.CurveDataChanged;
            }

            foreach (var curve in (List<IXyCurve>) args.NewValue ?? new List<IXyCurve>())
            {
                curve.PropertyChanged += curveLayer.CurveDataChanged;
            }

            curveLayer.CreateVisualChildren();
        }

        private void CurveDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marks only the changed curve's visual invalid and then requests a new arrange pass
            // for the layer.
            FindVisual((IXyCurve) sender).Valid = false;
            InvalidateArrange();
        }

        private static void OnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Invalidates both newly selected and newly deselected curves. The union removes
            // repeats, so old {A, B} and new {B, C} give {A, B, C}.
            var changedCurves = ((List<IXyCurve>) args.OldValue).Union((List<IXyCurve>) args.NewValue).ToList();
            if (changedCurves.Any())
            {
                ((XyCurveLayer) obj).InvalidateVisualChildren(changedCurves);
            }
        }

        /// <summary>
        /// One visual object for each curve.
        /// </summary>
        private void CreateVisualChildren()
        {
            IEnumerable<IXyCurve> curves = Curves;
            ReplaceChildren(curves?.Select(CreateDrawingVisual) ?? Enumerable.Empty<DrawingVisualCurve<IXyCurve>>());
            InvalidateArrange();
        }

        protected override IList<Point> AsPointList(IXyCurve curve)
        {
            // Pairs X and Y values by index, and Zip stops at the shorter list, so 5 X values with
            // 3 Y values yield 3 points.
            return curve.XValues.Zip(curve.YValues, (x, y) => new Point(x, y)).ToList();
        }

        protected override void SortChildrenInDrawOrder()
        {
            // Draw all unselected curves first so the selected ones are drawn on top of them.
            var visuals = ChildrenOfType<DrawingVisualCurve<IXyCurve>>().ToList();
            // Orders by selection first (false before true), then by position in Curves, so [A, B,
            // C] with A selected draws B, C, A.
            ReplaceChildren(visuals.OrderBy(c => SelectedCurves.Contains(c.Curve))
                .ThenBy(c => Curves.IndexOf(c.Curve)));
        }

        protected override void Draw(DrawingContext context, IXyCurve curve, Geometry geometries)
        {
            var isSelected = SelectedCurves.Contains(curve);
            var effectiveCurveColor = isSelected ? SelectionColor : curve.Color;
            // Selection reaches DrawLine here only through the brush; the width always comes from
            // the curve's own LineWidth.
            CurveShapes.DrawLine(context, curve.Shape, effectiveCurveColor, geometries, curve.LineWidth);
        }
    }
}
