/*
 * Plain settable data for a chart event marker: text, X position, brush and tooltip, with no logic
 * of its own.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class CycleEventLogMarkerViewModel : PropertyChangedNotifier, IChartEvent
    {
        public string Text { get; set; }

        public double Position { get; set; }

        public Brush Color { get; set; }

        public string Tooltip { get; set; }
    }
}
