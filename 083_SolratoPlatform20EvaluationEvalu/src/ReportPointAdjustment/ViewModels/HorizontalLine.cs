/*
 * A horizontal chart boundary whose only changing state is Position. Setting Position raises
 * PropertyChanged so listeners can react. Color, shape, visibility and tooltip are fixed, and drag
 * support is set once in the constructor.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Brush = System.Windows.Media.Brush;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    public class HorizontalLine : IChartBoundary, INotifyPropertyChanged
    {
        private double _position;

        public event PropertyChangedEventHandler PropertyChanged;

        public Brush Color { get { return ChartColors.GetBrushFromColor(ChartColor.SPREngineICA); } }

        public bool Horizontal { get { return true; } }

        public ChartCurveShape Shape { get { return ChartCurveShape.Line; } }

        public double Position
        {
            get => _position;
            set
            {
                _position = value;
                // Raises the event on every set, even when the value is the same. The "Position"
                // string must match the property name for listeners that filter by name.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Position"));
            }
        }

        public bool Visible { get { return true; } }
        /// <summary>
        /// Does nothing; changes are announced only by the Position setter.
        /// </summary>
        public void PositionUpdated()
        {
            ;
        }

        /// <summary>
        /// A plain auto-property: setting it raises no PropertyChanged.
        /// </summary>
        public double DummyPositionForUpdate { get; set; }

        public string Tooltip { get { return null; } }

        public bool IsMouseDragEnabled { get; }

        /// <summary>
        /// The property has no setter, so drag support cannot change after construction.
        /// </summary>
        public HorizontalLine(bool isMouseDragEnabled)
        {
            IsMouseDragEnabled = isMouseDragEnabled;
        }
    }
}
