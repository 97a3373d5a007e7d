using System.ComponentModel;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public interface IChartAxis : INotifyPropertyChanged
	{
		bool Visible { get; }

		string Text { get; }

		string Unit { get; }

		IMajorTickLabelProvider MajorTickLabelProvider { get; }

		bool IsMajorGridLinesShown { get; }

		bool IsMinorGridLinesShown { get; }

		/// <summary>
		/// Returns true if the axis is logarithmic
		/// </summary>
		bool IsLogarithmic { get; }

		/// <summary>
		/// When true the range follows the data. Otherwise ManualMinMax applies.
		/// </summary>
		bool IsAutoScale { get; }

		/// <summary>
		/// The range currently shown. The chart writes it back after zoom or pan.
		/// </summary>
		Range CurrentMinMax { get; set; }

		/// <summary>
		/// Returns a <see cref="T:Range"/> object representing the currently set manual min-max values.
		/// </summary>
		/// <returns>A <see cref="T:Range"/> object representing the currently set manual min-max values.</returns>
		Range ManualMinMax { get; }
	}
}
