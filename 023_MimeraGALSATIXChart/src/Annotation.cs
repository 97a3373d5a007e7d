/*
 * Shows a text annotation on a chart, anchored to a point given in the units of two bound axes and
 * drawn through a CustomTextControlBorder on the chart's front canvas. Most appearance properties
 * write through to that text box and cache the value in a field. Once a chart is attached, Update
 * either asks the chart to redraw fully or redraws only this annotation by clearing, measuring and
 * then arranging. MeasurePass turns the real position into pixels, and ArrangePass uses that pixel
 * point to place the text box. Text box notifications raise TextChanged and, while dragging is
 * enabled, turn the dragged pixel position back into axis units.
 */
using Mimera.GALSATIX.Chart.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Mimera.GALSATIX.Chart
{
    public sealed class Annotation : FrameworkElement, IAnnotationInternal
    {
        #region Data Members
        AxisUnitName unitNameX;
        AxisUnitName unitNameY;
        /// <summary>
        /// Anchor point in the units of unitNameX and unitNameY; it is the value Position exposes
        /// and GetMinMax reports.
        /// </summary>
        Point realPosition;
        /// <summary>
        /// Pixel point, computed by MeasurePass or copied from the text box during a drag;
        /// ArrangePass reads it, so it is stale until one of those runs.
        /// </summary>
        Point dpiPosition;
        string text;
        Brush fontColor;
        /// <summary>
        /// ArrangePass reads this field and fontColor directly, so they hold the last value set or
        /// read through the properties rather than a live text box value.
        /// </summary>
        double fontSize;
        FontFamily fontFamily;
        bool isAnimationEnabled;
        bool isEditable;
        bool isDraggable;
        int zIndex;
        int anotationID;
        /// <summary>
        /// The visual that is actually shown; ArrangePass adds it to the chart's front canvas and
        /// ClearDrawing and OnChartDetaching take it off again.
        /// </summary>
        internal CustomTextControlBorder textBox;
        Brush highlightBackgroundColor;
        /// <summary>
        /// Null until OnChartAttached runs and again after OnChartDetaching; Update, Remove,
        /// MeasurePass and ArrangePass do nothing while it is null.
        /// </summary>
        IChartControl chart;
        IChartControlInternal chartInternal;
        #endregion //Data Members

        #region Constructor

        /// <summary>
        /// Create an annotation object for chart.
        /// </summary>
        /// <param name="axisXUnitName">The binded X-axis</param>
        /// <param name="axisYUnitName">The binded Y-axis</param>
        public Annotation(AxisUnitName axisXUnitName, AxisUnitName axisYUnitName)
        {
            this.unitNameX = axisXUnitName;
            this.unitNameY = axisYUnitName;
            this.CommonConstructorIntialization();
        }
        #endregion // Constructor


        #region Public Properties

        /// <summary>
        /// Gets the binded X-axis.
        /// </summary>
        public AxisUnitName AxisXUnitName
        {
            get
            {
                return this.unitNameX;
            }
        }

        /// <summary>
        /// Gets the binded Y-axis.
        /// </summary>
        public AxisUnitName AxisYUnitName
        {
            get
            {
                return this.unitNameY;
            }
        }

        /// <summary>
        /// Gets or sets the id for this annotation in chart.
        /// </summary>
        public int ID
        {
            get
            {
                return this.anotationID;
            }
            set
            {
                this.anotationID = value;
            }
        }


        /// <summary> 
        /// Gets/Sets the text of the annotation
        /// </summary>
        public String Text
        {
            get
            {
                // The text box is the source of truth, so the getter refreshes the cached field
                // before returning it.
                text = this.textBox.Text;
                return text;
            }
            set
            {
                text = value;
                this.textBox.Text = text;
            }
        }

        /// <summary> 
        /// Gets/Sets whether the annotation is editable
        /// </summary>
        public bool IsEditable
        {
            get
            {
                isEditable = this.textBox.IsEditEnabled;
                return isEditable;
            }
            set
            {
                isEditable = value;
                this.textBox.IsEditEnabled = isEditable;
            }
        }

        /// <summary> 
        /// Gets/Sets the position of the annotation
        /// </summary>
        public Point Position
        {
            get
            {
                return this.realPosition;
            }
            set
            {
                // Only stores the new point; nothing moves on screen until Update or a chart
                // redraw runs the measure and arrange passes.
                this.realPosition = value;
            }
        }

        /// <summary> 
        /// Gets/Sets the font size for the annotation
        /// </summary>
        public double FontSize
        {
            get
            {
                fontSize = this.textBox.FontSize;
                return fontSize;
            }
            set
            {
                fontSize = value;
                this.textBox.FontSize = value;
            }
        }

        /// <summary> 
        /// Gets/Sets the font color for the annotation
        /// </summary>
        public Brush Foreground
        {
            get
            {
                fontColor = this.textBox.Foreground;
                return fontColor;
            }
            set
            {
                fontColor = value;
                this.textBox.Foreground = value;
            }
        }

        /// <summary> 
        /// Gets/Sets the font family for the annotation
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                fontFamily = this.textBox.FontFamily;
                return fontFamily;
            }
            set
            {
                fontFamily = value;
                this.textBox.FontFamily = value;
            }
        }

        /// <summary> 
        /// Gets/Sets the background color for the annotation
        /// </summary>
        public Brush HighlightBackgroundColor
        {
            get
            {
                highlightBackgroundColor = this.textBox.HighlightBackgroundColor;
                return highlightBackgroundColor;
            }
            set
            {
                highlightBackgroundColor = value;
                this.textBox.HighlightBackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets/Sets the control as draggable/not draggable
        /// </summary>
        public bool IsDragEnabled
        {
            get
            {
                isDraggable = this.textBox.IsDragEnabled;
                return isDraggable;
            }
            set
            {
                isDraggable = value;
                this.textBox.IsDragEnabled = value;
            }
        }

        /// <summary>
        /// Gets/Sets the animation to be enabled/disabled. 
        /// </summary>
        public bool IsAnimationEnabled
        {
            get
            {
                isAnimationEnabled = this.textBox.IsAnimationEnabled;
                return this.isAnimationEnabled;
            }
            set
            {
                this.isAnimationEnabled = value;
                this.textBox.IsAnimationEnabled = value;
            }
        }

        /// <summary> 
        /// Gets/Sets the cursor to be displayed for the annotation
        /// </summary>
        public Cursor CursorStyle
        {
            get
            {
                // Reading this also copies the text box cursor onto the annotation's own Cursor
                // property.
                this.Cursor = this.textBox.Cursor;
                return this.Cursor;
            }
            set
            {
                this.Cursor = value;
                this.textBox.Cursor = value;
            }
        }

        /// <summary>
        /// Gets/Sets the control flow direction in which the annotation to be displayed.
        /// Default value is Direction.Above, which indicated that the annotation will be placed in upper side of points.
        /// </summary>
        public Direction ControlFlowDirection
        {
            // Read only by ArrangePass, and only when dragging is disabled; the constructor sets
            // it to Direction.Above.
            get;
            set;
        }

        #endregion // Public Properties

        #region Methods

        /// <summary>
        /// Sets up the text box and the default appearance of the annotation
        /// </summary>
        private void CommonConstructorIntialization()
        {
            // The text box must exist before the property setters below run, because each of them
            // writes through to it.
            this.textBox = new CustomTextControlBorder();
            this.textBox.PropertyChanged += new PropertyChangedEventHandler(OnTextBoxPropertyChanged);
            this.realPosition = new Point(0, 0);
            this.Text = Mimera.GALSATIX.Chart.Properties.Resources.Text;
            this.Foreground = new SolidColorBrush(Colors.Black);
            this.FontSize = 10;
            this.FontFamily = new FontFamily("Arial");
            this.IsEditable = true;
            this.IsDragEnabled = false;
            this.IsAnimationEnabled = false;
            this.ControlFlowDirection = Direction.Above;
            // Set on the field only, so the text box keeps its own background until the
            // HighlightBackgroundColor setter is used, and the getter then overwrites this field
            // from the text box.
            this.highlightBackgroundColor = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Method for raising TextChanged event when the annotation's text 
        /// has been changed
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void NotifyTextChanged(object sender, AnnotationTextChangedEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            var handler = TextChanged;
            if (null != handler)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Removes the annotation from the chart.
        /// </summary>
        public void Remove()
        {
            // Acts only when attached. The handler is detached before removal
            // from the chart's collection, so later text box changes are no longer reported.
            if (this.chart != null)
            {
                this.textBox.PropertyChanged -= new PropertyChangedEventHandler(OnTextBoxPropertyChanged);
                (this as IDrawingElement).ClearDrawing();
                this.chart.Annotations.Remove(this);
            }
        }

        /// <summary>
        /// Update the data members of annotation
        /// </summary>
        public void Update()
        {
            // Does nothing while the annotation is not attached to a chart.
            if (this.chart == null)
            {
                return;
            }
            // When the axes controller reports that an update is required for this point, the
            // whole chart is redrawn. Otherwise only this annotation is cleared, measured and
            // arranged, in that order, because ArrangePass reads the dpiPosition that MeasurePass
            // computes.
            if ((this as IDrawingElement).IsUpdateRequired())
            {
                this.chart.Redraw();
            }
            else
            {
                (this as IDrawingElement).ClearDrawing();
                (this as IDrawingElement).MeasurePass();
                (this as IDrawingElement).ArrangePass();
            }
        }

        /// <summary>
        /// Handles the TexBox propert changed event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Property changed event argument</param>
        void OnTextBoxPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text" && this.TextChanged != null)
            {
                // The sender passed on is the text box, not this annotation, and the arguments
                // carry its old and new text.
                this.TextChanged(sender, new AnnotationTextChangedEventArgs(this.textBox.OldText, this.textBox.Text));
            }
            if (e.PropertyName == "DPIPosition")
            {
                // Drag moves are taken over only when dragging is enabled. The text box's pixel
                // position becomes the new anchor, it is converted back to axis units so Position
                // follows the drag, and the text box is then placed again.
                if (this.IsDragEnabled)
                {
                    this.dpiPosition = this.textBox.DPIPosition;
                    this.realPosition = this.chart.DrawingHandler.ChartAxesController.ConvertDPIToRealValue(this.unitNameX, this.unitNameY, this.textBox.DPIPosition);
                    (this as IDrawingElement).ArrangePass();
                }
            }
        }
        #endregion //Methods

        #region IChartElement

        IChartControl IChartElement.Chart
        {
            get
            {
                return this.chart;
            }
        }

        void IChartElement.OnChartAttached(IChartControl chartParam)
        {
            // Both views of the chart are kept: the public interface for canvas and axis access
            // and the internal one, which must be implemented or an InvalidCastException is
            // thrown.
            chart = chartParam;
            chartInternal = chartParam as IChartControlInternal;
            if (chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain IChartControlInternal");
            }
        }

        void IChartElement.OnChartDetaching()
        {
            // Detaching an annotation that is not attached is a no-op.
            if (chart == null)
                return;

            chart.ChartFrontCanvas.Children.Remove(this.textBox);
            chart = null;
        }

        #endregion // IChartElement

        #region IDrawingElement

        /// <summary>
        /// The value reaches the screen only on the next ArrangePass, which applies it to the text
        /// box through Panel.SetZIndex.
        /// </summary>
        public int ZIndex
        {
            get
            {
                return this.zIndex;
            }
            set
            {
                this.zIndex = value;
            }
        }

        void IDrawingElement.MeasurePass()
        {
            if (chart != null)
            {
                // Maps the real anchor to pixel coordinates using the annotation's two bound axes.
                this.dpiPosition = chart.DrawingHandler.ChartAxesController.ConvertToDPIPoint(this.realPosition, this.unitNameX, this.unitNameY);
            }
        }
        void IDrawingElement.ArrangePass()
        {
            if (chart != null)
            {
                (this as IDrawingElement).ClearDrawing();
                this.chart.ChartFrontCanvas.Children.Add(textBox);
                Panel.SetZIndex(this.textBox, this.zIndex);
                // The text is measured with the cached font size and color to get the width and
                // height used to place the box around the anchor point.
                var label = Mimera.GALSATIX.Chart.PointLabels.LabelGeometry.GetFormattedText(new LabelStyle()
                {
                    FontSize = this.fontSize,
                    LabelBrush = this.fontColor,
                    Text = this.textBox.Text
                });
                Point linePosition = new Point();
                if (IsDragEnabled)
                {
                    // While dragging is enabled, dpiPosition came from the text box itself, so it
                    // is used directly as the top-left corner without centering.
                    linePosition = this.dpiPosition;
                }
                else
                {
                    if (ControlFlowDirection == Direction.Above) //Annotation should display above point
                    {
                        // Above: centered horizontally with its bottom one pixel above the point.
                        // For anchor (100, 50) and a 40 by 12 label, the top-left is (80, 37).
                        linePosition = new Point()
                        {
                            X = this.dpiPosition.X - (label.Width / 2),
                            Y = this.dpiPosition.Y - (label.Height + 1)
                        };
                    }
                    else if (ControlFlowDirection == Direction.Below) // Annotation should display below point
                    {
                        // Below: centered horizontally with its top one pixel under the point. The
                        // same example gives (80, 51).
                        linePosition = new Point()
                        {
                            X = this.dpiPosition.X - (label.Width / 2),
                            Y = this.dpiPosition.Y + 1
                        };
                    }
                    else // Annotation should display beside point
                    {
                        // Any other direction: centered horizontally with its top half a label
                        // height under the point. The same example gives (80, 56).
                        linePosition = new Point()
                        {
                            X = this.dpiPosition.X - label.Width / 2,
                            Y = this.dpiPosition.Y + (label.Height / 2)
                        };
                    }
                }
                Canvas.SetLeft(this.textBox, linePosition.X);
                Canvas.SetTop(this.textBox, linePosition.Y);
                label = null;
                this.textBox.AddAdorner(true);
            }
        }

        bool IDrawingElement.IsUpdateRequired()
        {
            // The non-short-circuit | makes both controller checks run. Because GetMinMax ignores
            // its flag, both calls pass the same single-point range.
            return (chart.DrawingHandler.ChartAxesController.IsUpdaeRequired(unitNameX, unitNameY, (this as IDrawingAxisElement).GetMinMax(false)) |
            chart.DrawingHandler.ChartAxesController.IsUpdaeRequired(unitNameX, unitNameY, (this as IDrawingAxisElement).GetMinMax(true)));
        }

        bool IDrawingElement.IsCurveInDrawableRegion()
        {
            // Annotations are never skipped as lying outside the drawable region.
            return true;
        }

        void IDrawingElement.ClearDrawing()
        {
            // Has no null check of its own; Remove, Update and ArrangePass call it only after
            // confirming that a chart is attached.
            chart.ChartFrontCanvas.Children.Remove(textBox);
        }

        #endregion // IDrawingElement

        #region IDrawingAxisElement

        AxisUnitName IDrawingAxisElement.XAxisUnitName
        {
            get
            {
                return unitNameX;
            }
        }

        AxisUnitName IDrawingAxisElement.YAxisUnitName
        {
            get
            {
                return unitNameY;
            }
        }

        bool IDrawingAxisElement.CanUpdateAxisMinMax
        {
            get
            {
                // Always reports true, and the setter discards any assigned value.
                return true;
            }
            set
            { }
        }


        XYMinMaxValues IDrawingAxisElement.GetMinMax(bool considerGeometrySize)
        {
            // Returns a range of zero width at the anchor. For example, Position (3, 7) gives X
            // from 3 to 3 and Y from 7 to 7.
            return new XYMinMaxValues() 
            { 
                MinimumXValue = realPosition.X,
                MaximumXValue = realPosition.X,
                MinimumYValue = realPosition.Y,
                MaximumYValue = realPosition.Y
            };
        }

        #endregion

        /// <summary>
        /// Raised by OnTextBoxPropertyChanged when the text box reports a Text change.
        /// </summary>
        public event EventHandler<AnnotationTextChangedEventArgs> TextChanged;
    }
}
