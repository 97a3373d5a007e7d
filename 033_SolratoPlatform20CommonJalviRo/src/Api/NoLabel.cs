/*
 * A label that is never shown: its text is empty, Visible is false, and offset and angle are zero.
 * All of its properties are get-only, so none of them can change. NoLabelInstance is one shared
 * instance to use where no label is wanted.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class NoLabel : IChartLabel, INotifyPropertyChanged
    {
        public static readonly IChartLabel NoLabelInstance = new NoLabel();

        public string Text { get; } = "";

        public bool Visible { get; }

        public double Offset { get; }

        public double Angle { get; }

        public LabelAlignment Alignment { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
