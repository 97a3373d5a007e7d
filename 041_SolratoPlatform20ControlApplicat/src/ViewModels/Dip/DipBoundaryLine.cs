/*
 * A horizontal boundary line for a chart. Position and Visible raise property-change
 * notifications, so a bound chart can move or hide the line at run time. The readings, colour,
 * orientation and tooltip are fixed when the object is constructed.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    internal class DipBoundaryLine : PropertyChangedNotifier, IChartBoundary
    {
        /// <summary>
        /// The line starts out visible. DipChartViewModel later switches it through ShowAdCutLimit.
        /// </summary>
        private bool _visible = true;

        /// <summary>
        /// The list is exposed only as an IEnumerable, so callers see an empty sequence of
        /// readings.
        /// </summary>
        public IEnumerable<IChartBoundaryReading> Readings { get; } = new List<IChartBoundaryReading>();

        public double Position
        {
            get => _position;
            set
            {
                // There is no equality check here, so every assignment raises PropertyChanged,
                // even when the value is unchanged.
                _position = value;
                RaisePropertyChanged(() => Position);
            }
        }

        public bool IsMouseDragEnabled { get; }
        
        public bool IsDragging { get; set; }
        
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                RaisePropertyChanged(() => Visible);
            }
        }
        
        public void PositionUpdated()
        {
        }

        public double DummyPositionForUpdate { get; set; }

        private double _position;

        public ChartCurveShape Shape { get; }

        public Brush Color { get; } = ChartColors.ReferenceLineMimeraGreen;

        /// <summary>
        /// Because the line lies horizontally, Position is a value on the vertical axis.
        /// </summary>
        public bool Horizontal { get; } = true;
        
        public string Tooltip { get; } = "Ad cut limit, values above this line are not used";
    }
}
