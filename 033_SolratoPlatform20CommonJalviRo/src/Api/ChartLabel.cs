/*
 * A mutable chart label whose text, visibility, offset, angle and alignment each raise
 * PropertyChanged when they change, so bound views can refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    /// <summary>
    /// A chart label
    /// </summary>
	public class ChartLabel : IChartLabel, INotifyPropertyChanged
	{
		private bool _visible;
		private string _text;
		private double _offset;
		private double _angle;
		private LabelAlignment _alignment;

		public event PropertyChangedEventHandler PropertyChanged;
		public bool Visible {
			get
			{
				return _visible;
			}
			set
			{
				SetAndRaise(value, ref _visible, "Visible");
			}
		}

		public string Text {
			get
			{
				return _text;
			}
			set
			{
				SetAndRaise(value, ref _text, "Text");
			}
		}

		public double Offset {
			get
			{
				return _offset;
			}
			set
			{
				SetAndRaise(value, ref _offset, "Offset");
			}
		}
		public double Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				SetAndRaise(value, ref _angle, "Angle");
			}
		}

		public LabelAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				SetAndRaise(value, ref _alignment, "Alignment");
			}
		}

		/// <summary>
		/// Compares with object.Equals and returns early on a match, so assigning the same value
		/// raises no event. The name each setter passes explicitly takes the place of the
		/// CallerMemberName default.
		/// </summary>
		private void SetAndRaise<T>(T value, ref T backingField, [CallerMemberName] string propertyName = null)
		{
			if (Equals(value, backingField)) { return; }

			backingField = value;
			// The handler is read once through ?., so a subscriber leaving between the check and
			// the call cannot cause a null dereference.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
