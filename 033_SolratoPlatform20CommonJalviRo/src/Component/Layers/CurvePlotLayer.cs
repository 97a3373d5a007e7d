/*
 * Draws evenly sampled curves as lines and keeps a selection of them, which is painted in
 * SelectionColor and on top of the other curves. Setting Curves moves the PropertyChanged
 * subscriptions from the old list to the new one and rebuilds one visual per curve. A later change
 * inside a curve only flags that curve's visual. The selection methods never edit SelectedCurves
 * in place but always assign a fresh list, and that assignment is what runs OnSelectionChanged.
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
    internal class CurvePlotLayer : ChartCurveLayerBase<IChartCurve>
    {
        public static readonly DependencyProperty CurvesProperty = DependencyProperty.Register(nameof(Curves),
            typeof(List<IChartCurve>), typeof(CurvePlotLayer),
            new PropertyMetadata(new List<IChartCurve>(), OnCurvesChanged));

        public List<IChartCurve> Curves
        {
            get => (List<IChartCurve>) GetValue(CurvesProperty);
            set => SetValue(CurvesProperty, value);
        }

        public static readonly DependencyProperty SelectionColorProperty = DependencyProperty.Register(
            nameof(SelectionColor), typeof(Brush), typeof(CurvePlotLayer),
            new PropertyMetadata(new SolidColorBrush(SystemColors.ActiveCaptionColor)));

        public Brush SelectionColor
        {
            get => (Brush) GetValue(SelectionColorProperty);
            set => SetValue(SelectionColorProperty, value);
        }

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode), typeof(ChartSelectionMode), typeof(CurvePlotLayer),
            new PropertyMetadata(ChartSelectionMode.ToggleOnClick));

        public ChartSelectionMode SelectionMode
        {
            get => (ChartSelectionMode) GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public static readonly DependencyProperty SelectedCurvesProperty = DependencyProperty.Register(
            nameof(SelectedCurves),
            typeof(List<IChartCurve>),
            typeof(CurvePlotLayer), new FrameworkPropertyMetadata(new List<IChartCurve>(),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectionChanged));

        public List<IChartCurve> SelectedCurves
        {
            get => (List<IChartCurve>) GetValue(SelectedCurvesProperty);
            set => SetValue(SelectedCurvesProperty, value);
        }


        protected override IEnumerable<IChartCurve> AllCurves() => Curves;

        /// <summary>
        /// In ToggleOnClick mode, or with Ctrl held, a click flips membership: with {A, B}
        /// selected, clicking B gives {A} and clicking C gives {A, B, C}. LastClicked replaces the
        /// selection with the clicked curve alone, and any other mode leaves the selection
        /// unchanged.
        /// </summary>
        protected override void CurveSelected(IChartCurve curve)
        {
            // Ctrl toggles in every mode.
            if (SelectionMode == ChartSelectionMode.ToggleOnClick || Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                // Works on a copy because WPF raises no change callback when the same list
                // reference is set again.
                var selection = SelectedCurves.ToList();
                if (selection.Contains(curve))
                {
                    // Drops every entry equal to the clicked curve, duplicates included, not just
                    // the first match.
                    var newSelection = new List<IChartCurve>();
                    foreach (var s in selection)
                    {
                        if (!s.Equals(curve))
                        {
                            newSelection.Add(s);
                        }
                    }

                    selection = newSelection;
                }
                else
                {
                    selection.Add(curve);
                }

                SelectedCurves = selection;
            }
            else if (SelectionMode == ChartSelectionMode.LastClicked)
            {
                SelectedCurves = new List<IChartCurve> {curve};
            }
        }

        /// <summary>
        /// Only adds, never deselects: with {A} selected and {A, C} passed in, the result is {A,
        /// C}. The filter is materialized first because AddRange on a list that the query is still
        /// enumerating would throw.
        /// </summary>
        protected override void CurvesSelected(IEnumerable<IChartCurve> newSelection)
        {
            var currentSelection = SelectedCurves.ToList();
            currentSelection.AddRange(newSelection.Where(c => !currentSelection.Contains(c)).ToList());
            SelectedCurves = currentSelection;
        }

        private static void OnCurvesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var curveLayer = (CurvePlotLayer) obj;
            // A null list counts as empty, so setting Curves to null just removes every
            // subscription.
            foreach (var curve in (List<IChartCurve>) args.OldValue ?? new List<IChartCurve>())
            {
                curve.PropertyChanged -= curveLayer.CurveDataChanged;
            }

            foreach (var curve in (List<IChartCurve>) args.NewValue ?? new List<IChartCurve>())
            {
                curve.PropertyChanged += curveLayer.CurveDataChanged;
            }

            curveLayer.CreateVisualChildren();
        }

        private void CurveDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Flags only the sender's visual and then requests a new arrange pass for the layer.
            FindVisual((IChartCurve) sender).Valid = false;
            InvalidateArrange();
        }

        private static void OnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Curves that left the selection and curves that joined it both change colour, so both
            // are invalidated: old {A, B} and new {B, C} give {A, B, C}.
            var changedCurves = ((List<IChartCurve>) args.OldValue).Union((List<IChartCurve>) args.NewValue).ToList();
            if (changedCurves.Any())
            {
                ((CurvePlotLayer) obj).InvalidateVisualChildren(changedCurves);
            }
        }

        /// <summary>
        /// One visual object for each curve.
        /// </summary>
        private void CreateVisualChildren()
        {
            IEnumerable<IChartCurve> curves = Curves;
            ReplaceChildren(curves?.Select(CreateDrawingVisual) ?? Enumerable.Empty<DrawingVisualCurve<IChartCurve>>());
            InvalidateArrange();
        }

        protected override IList<Point> AsPointList(IChartCurve curve)
        {
            var points = curve.Points;
            // Sample i sits at FirstSampleTimestamp + i / SamplingFrequency, so with a start of 10
            // and 4 samples per unit, sample 8 lands at x = 12 and its value becomes y.
            return points.SamplesPoints.Select((t, i) =>
                    new Point(points.FirstSampleTimestamp + i / points.SamplingFrequency, t))
                .ToList();
        }

        protected override void SortChildrenInDrawOrder()
        {
            // Draw all unselected curves first so the selected ones are drawn on top of them.
            var visuals = ChildrenOfType<DrawingVisualCurve<IChartCurve>>().ToList();
            // false sorts before true, so unselected curves come first and selected ones are drawn
            // last; within each group the order from Curves is kept, so [A, B, C] with B selected
            // becomes A, C, B.
            ReplaceChildren(visuals.OrderBy(c => SelectedCurves.Contains(c.Curve))
                .ThenBy(c => Curves.IndexOf(c.Curve)));
        }

        protected override void Draw(DrawingContext context, IChartCurve curve, Geometry geometries)
        {
            // A selected curve gets SelectionColor in place of its own colour, and the selection
            // flag is also passed to DrawLine.
            var isSelected = SelectedCurves.Contains(curve);
            var effectiveCurveColor = isSelected ? SelectionColor : curve.Color;
            CurveShapes.DrawLine(context, curve.Shape, effectiveCurveColor, geometries, isSelected);
        }
    }
}
