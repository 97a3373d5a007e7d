/*
 * Draws each connection item as a cubic Bézier between the centre angles of its two groups, on a
 * circle around the layer centre. A selection halo is added when shown, weak links are dashed and
 * one-way links get an arrow. Changing ConnectionItems or IsSelectionVisible rebuilds every
 * visual. UpdateVisualChildren redraws the existing visuals with a new size. A single visual is
 * redrawn when its BinConnection raises PropertyChanged for IsSelected. Weak PropertyChanged
 * subscriptions track the current children, so they must be removed before the children are
 * cleared and added once the new ones exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal class ConnectionLayer : ChartLayer
    {
        /// <summary>
        /// Dash and gap are 8 each, counted in multiples of pen thickness. It is applied only to
        /// the 1-wide connection pen of weak connections, so its dashes are 8 units long and the
        /// selection halo stays solid.
        /// </summary>
        private static readonly DashStyle WeakDashStyle = new DashStyle(new double[] { 8, 8 }, 0);

        #region ConnectionItemsProperty
        /// <summary>Identifies the <see cref="DependencyProperty"/> for the <see cref="ConnectionItems"/> property.</summary>
        public static readonly DependencyProperty ConnectionItemsProperty = DependencyProperty.Register("ConnectionItems", typeof(IEnumerable<ConnectionItem>), typeof(ConnectionLayer), new PropertyMetadata(Enumerable.Empty<ConnectionItem>(), OnConnectionItemsChanged));

        /// <summary>Gets or sets the <see cref="ConnectionItem"/>s to display in the connection layer.</summary>
        public IEnumerable<ConnectionItem> ConnectionItems
        {
            get { return (IEnumerable<ConnectionItem>)GetValue(ConnectionItemsProperty); }
            set { SetValue(ConnectionItemsProperty, value); }
        }

        /// <summary>
        /// This callback is shared by ConnectionItems and IsSelectionVisible. Either change
        /// discards all visuals and rebuilds them at the layer's current actual size.
        /// </summary>
        private static void OnConnectionItemsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var layer = (ConnectionLayer)obj;
            layer.CreateVisualChildren(new SectorSize(layer.ActualWidth, layer.ActualHeight));
        }
        #endregion
        #region IsSelectionVisibleProperty
        /// <summary>Identifies the <see cref="DependencyProperty"/> for the <see cref="IsSelectionVisible"/> property.</summary>
        public static readonly DependencyProperty IsSelectionVisibleProperty = DependencyProperty.Register("IsSelectionVisible", typeof(bool), typeof(ConnectionLayer), new PropertyMetadata(true, OnConnectionItemsChanged));

        /// <summary>Gets or sets whether the selection should be visible.</summary>
        public bool IsSelectionVisible
        {
            get { return (bool)GetValue(IsSelectionVisibleProperty); }
            set { SetValue(IsSelectionVisibleProperty, value); }
        }
        #endregion

        /// <summary>
        /// The cast holds because CreateVisualChildren adds nothing but DrawingVisualConnection
        /// objects to VisualChildren.
        /// </summary>
        private IEnumerable<DrawingVisualConnection> VisualConnectionChildren
        {
            get { return VisualChildren.Cast<DrawingVisualConnection>(); }
        }

        #region ChartLayer
        /// <summary>
        /// WPF reports hits topmost first, and returning Stop ends the walk after the first one. So
        /// a click runs at most one connection's command, with a null parameter. Visuals added
        /// later lie on top.
        /// </summary>
        protected override HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            var command = ((DrawingVisualConnection)result.VisualHit).Connection.Command;
            if (command != null)
            {
                command.Execute(null);
            }

            return HitTestResultBehavior.Stop;
        }

        protected override void CreateVisualChildren(SectorSize sectorSize)
        {
            // Handlers must come off while the old children are still present, because
            // VisualConnectionChildren reads the current children. Clearing first would leave the
            // old BinConnections subscribed to this layer.
            RemovePropertyChangedHandlers();
            VisualChildren.Clear();
            // The value is read once so every visual in the rebuild uses the same setting.
            var isSelectionVisible = IsSelectionVisible;
            foreach (var connection in ConnectionItems)
            {
                var visual = new DrawingVisualConnection
                {
                    Connection = connection
                };
                UpdateVisual(visual, sectorSize, isSelectionVisible);
                VisualChildren.Add(visual);
            }
            // Subscribes only after all new visuals exist, so each BinConnection in the new set is
            // watched once.
            AddPropertyChangedHandlers();
        }

        private void RemovePropertyChangedHandlers()
        {
            foreach (var visualConnection in VisualConnectionChildren)
            {
                // WeakEventManager holds the handler weakly, so a BinConnection's subscription
                // does not keep this layer alive.
                WeakEventManager<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventArgs>.RemoveHandler(visualConnection.Connection.BinConnection, "PropertyChanged", OnPropertyChanged);
            }
        }

        private void AddPropertyChangedHandlers()
        {
            foreach (var visualConnection in VisualConnectionChildren)
            {
                WeakEventManager<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(visualConnection.Connection.BinConnection, "PropertyChanged", OnPropertyChanged);
            }
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only selection changes are redrawn here. Any other property change waits for the
            // next rebuild or resize.
            if (!string.Equals(e.PropertyName, "IsSelected", System.StringComparison.Ordinal))
            {
                return;
            }
            // Matches by reference against the sender. First expects a match, which holds because
            // handlers exist only for the current children's BinConnections.
            var visualConnection = VisualConnectionChildren.First(c => c.Connection.BinConnection == sender);
            // Uses the layer's actual size because no SectorSize is passed with the event.
            var size = new SectorSize(ActualWidth, ActualHeight);
            var isSelectionVisible = IsSelectionVisible;
            UpdateVisual(visualConnection, size, isSelectionVisible);
        }

        protected override void UpdateVisualChildren(SectorSize sectorSize)
        {
            var isSelectionVisible = IsSelectionVisible;
            foreach (var visual in VisualConnectionChildren)
            {
                UpdateVisual(visual, sectorSize, isSelectionVisible);
            }
        }

        private static void UpdateVisual(DrawingVisualConnection drawingVisual, SectorSize sectorSize, bool isSelectionVisible)
        {
            var connection = drawingVisual.Connection;
            // Curve endpoints lie on this radius, the same fraction of MaxRadius that SectorLayer
            // uses for its smaller ring edge.
            var maxRadius = .4319654427645788 * sectorSize.MaxRadius;
            #region workaround for too small connections to show something
            // Below 15 the visual is reset to an empty drawing. For example, MaxRadius 34 gives
            // about 14.69, so connections stay hidden until MaxRadius reaches about 34.73.
            if(maxRadius < 15.0)
            {
                drawingVisual.RenderOpen().Close();
                return;
            }
            #endregion
            var angle1 = connection.StartGroup.CentreAngle;
            var angle2 = connection.StopGroup.CentreAngle;
            var point1 = PolarConverter.GetPoint(maxRadius, angle1);
            var point2 = PolarConverter.GetPoint(maxRadius, angle2);
            // scale is 1 when the angles coincide and 0 when they are 180 apart. So links between
            // opposite groups run through the centre, while neighbours bow only slightly. For
            // example, angles 0 and 90 give |90 − 180| / 180 = 0.5, putting both control points at
            // 0.4 × maxRadius.
            var scale = System.Math.Abs(System.Math.Abs(angle2 - angle1) - 180.0) / 180.0;
            var distance = .8 * maxRadius * scale;
            var controlPoint1 = PolarConverter.GetPoint(distance, angle1);
            var controlPoint2 = PolarConverter.GetPoint(distance, angle2);
            var geometry = new StreamGeometry();
            using (var sgc = geometry.Open())
            {
                // The figure is open and unfilled, so only its stroke is drawn.
                sgc.BeginFigure(point1, false, false);
                sgc.BezierTo(controlPoint1, controlPoint2, point2, true, true);
            }
            var dashStyle = connection.Weight == Api.ConnectionWeight.Weak ? WeakDashStyle : DashStyles.Solid;
            // The 5-wide selection pen is drawn first, beneath the 1-wide line, so a selected
            // connection shows a coloured halo. When the halo is hidden it uses Transparent rather
            // than no pen. WPF still hit-tests a transparent stroke, so the clickable band stays 5
            // wide.
            var penSelection = new Pen(isSelectionVisible && connection.IsSelected ? ChartColors.Selected : Brushes.Transparent, 5);
            var penConnection = new Pen(ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.N06), 1) { DashStyle = dashStyle };

            using (var dc = drawingVisual.RenderOpen())
            {
                // Each pen strokes the curve and, for one-way links, the arrow as well, so the
                // arrow also gets the halo.
                foreach (var pen in new[] { penSelection, penConnection })
                {
                    dc.DrawGeometry(null, pen, geometry);
                    if (Api.ConnectionDirection.OneWay == connection.Direction)
                    {
                        dc.DrawArrow(pen, point1, point2, angle1, angle2, controlPoint1, controlPoint2, sectorSize.MaxRadius);
                    }
                }
                // The geometry is built around (0,0), and this moves it to the layer centre.
                drawingVisual.Transform = new TranslateTransform(sectorSize.HalfWidth, sectorSize.HalfHeight);
            }
        }

        /// <summary>
        /// Connection endpoints read their groups' CentreAngle only when UpdateVisual runs. So
        /// group changes appear at the next resize, selection change or item change.
        /// </summary>
        protected override void OnGroupItemsChanged()
        {
            // don't react on this
        }

        public override string FindToolTip(Point position)
        {
            // HitTest returns the topmost visual under the point, or null. Anything other than a
            // connection visual yields a null tooltip.
            var hitTestResult = VisualTreeHelper.HitTest(this, position);
            var connection = (hitTestResult?.VisualHit as DrawingVisualConnection);
            return connection?.Connection.ToolTip;
        }
        #endregion
    }
}
