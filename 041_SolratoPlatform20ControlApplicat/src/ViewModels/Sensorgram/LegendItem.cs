/*
 * A chart legend entry made of text and an optional brush, both fixed at construction. The
 * ChartColor overload converts through ChartColors.GetBrushFromColor, and the text-only overload
 * leaves Color null.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class LegendItem : ILegendItem, INotifyPropertyChanged
    {
        public string Text { get; }
        public Brush Color { get; }

        public LegendItem(string text) : this(text, null)
        {
        }

        public LegendItem(string text, Brush color)
        {
            Text = text;
            Color = color;
        }

        public LegendItem(string text, ChartColor color) : this(text, ChartColors.GetBrushFromColor(color))
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raises PropertyChanged with the caller's member name unless one is passed
            // explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
