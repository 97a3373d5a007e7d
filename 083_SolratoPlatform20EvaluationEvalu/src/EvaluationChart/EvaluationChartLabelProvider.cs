/*
 * Turns axis tick values into label strings. NoTickLabels yields empty labels,
 * ScientificTickLabelProvider formats every value in scientific form with three decimals, and
 * EvaluationChartLabelProvider chooses per value or per list between plain decimals and scientific
 * form. MajorTickLabelProviderHelper's zero test lets EvaluationChartLabelProvider print values
 * very close to zero as "0". LongestTextInRange formats the range ends, rounded outward when
 * integer ticks are on, and returns the longer string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
	/// <summary>
	/// A major tick label provider that shows no tick labels.
	/// </summary>
	public class NoTickLabels : IMajorTickLabelProvider
	{
		///<inheritdoc />
		public bool UseIntegerTicksOnly { get; }

		///<inheritdoc />
		public bool ShowMinorTicks => false;

		/// <summary>
		/// Without an argument, ticks are not limited to integers.
		/// </summary>
		public NoTickLabels() : this(false)
		{
		}

		public NoTickLabels(bool integerTicksOnly)
		{
			UseIntegerTicksOnly = integerTicksOnly;
		}

		#region Implementation of IMajorTickLabelProvider

		///<inheritdoc />
		public string Format(double value, bool logarithmicAxis)
		{
			return string.Empty;
		}

		///<inheritdoc />
		public List<string> Format(List<double> values, bool logarithmicAxis)
		{
			// Gives one empty label per input value, so the label count always matches the value
			// count.
			return values.Select(v => string.Empty).ToList();
		}

		public string LongestTextInRange(double min, double max)
		{
			return string.Empty;
		}

		#endregion
	}

	/// <summary>
	/// A major tick label provider for axes - scientific formatting with three decomal places.
	/// </summary>
	public class ScientificTickLabelProvider : IMajorTickLabelProvider
	{
		/// <summary>
		/// No specialization based on integral ticks.
		/// </summary>
		public bool UseIntegerTicksOnly { get; }

		///<inheritdoc />
		public bool ShowMinorTicks => true;

		///<inheritdoc />
		public string Format(double value, bool logarithmicAxis)
		{
			return Formatter.AsScientific(value, 3);
		}

		///<inheritdoc />
		public List<string> Format(List<double> values, bool logarithmicAxis)
		{
			return values.Select(Format).ToList();
		}

		///<inheritdoc />
		public string LongestTextInRange(double min, double max)
		{
			var minString = Format(UseIntegerTicksOnly ? (int)Math.Floor(min) : min);
			var maxString = Format(UseIntegerTicksOnly ? (int)Math.Ceiling(max) : max);

			// When both strings have the same length, the max string is returned.
			return minString.Length > maxString.Length ? minString : maxString;
		}

		private string Format(double value)
		{
			return Formatter.AsScientific(value, 3);
		}
	}

	/// <summary>
	/// A major tick label provider for axes - some numbers are scientific and others more normal - and some
	/// are all scientific.
	/// </summary>
	public class EvaluationChartLabelProvider : IMajorTickLabelProvider
	{
		private readonly CultureInfo _culture;

		///<inheritdoc />
		public bool UseIntegerTicksOnly { get; }

		///<inheritdoc />
		public bool ShowMinorTicks => !UseIntegerTicksOnly;

		///<inheritdoc />
		public EvaluationChartLabelProvider(bool integersOnly, CultureInfo culture)
		{
			_culture = culture;
			UseIntegerTicksOnly = integersOnly;
		}

		///<inheritdoc />
		public string Format(double value, bool logarithmicAxis)
		{
			// A single value is judged alone. The list overload below makes one choice for all
			// values.
			return ShouldBeScientific(value, logarithmicAxis) ? FormatScientific(value, logarithmicAxis) : FormatNormal(value, logarithmicAxis);
		}

		private string FormatNormal(double value, bool logarithmicAxis)
		{
			if (MajorTickLabelProviderHelper.IsConsideredZero(value, logarithmicAxis))
			{
				// On a linear axis, a value within 1e-13 of zero prints as "0" rather than as tiny
				// rounding noise.
				return 0.ToString(_culture);
			}
			// Shows up to seven decimals and drops trailing zeros: 0.25 gives "0.25" and 1234.5
			// gives "1234.5".
			return value.ToString("0.#######", _culture);
		}

		private string FormatScientific(double value, bool logarithmicAxis)
		{
			if (MajorTickLabelProviderHelper.IsConsideredZero(value, logarithmicAxis))
			{
				return 0.ToString(_culture);
			}
			return Formatter.AsScientific(value, 3);
		}

		///<inheritdoc />
		public List<string> Format(List<double> values, bool logarithmicAxis)
		{
			// If any value needs scientific form, the whole list uses it, so one axis keeps one
			// style. For example, {0, 500000, 1000000} is formatted entirely in scientific form,
			// but 0 is still "0".
			var scientific = values.Any(v => ShouldBeScientific(v, logarithmicAxis));
			return scientific ? values.Select(v => FormatScientific(v, logarithmicAxis)).ToList() : values.Select(v => FormatNormal(v, logarithmicAxis)).ToList();
		}

		private static bool ShouldBeScientific(double value, bool logarithmicAxis)
		{
			if (MajorTickLabelProviderHelper.IsConsideredZero(value, logarithmicAxis))
			{
				return false;
			}
			var absVal = Math.Abs(value);
			// Both limits are inclusive: 999999 stays plain, while 1000000 and 0.000001 switch to
			// scientific form.
			return absVal <= 0.000001 || absVal >= 1000000;
		}

		///<inheritdoc />
		public string LongestTextInRange(double min, double max)
		{
			// Passes false for the logarithmic flag, so a near-zero end prints as "0". With
			// integer ticks, min 0.4 and max 99.2 become 0 and 100, giving "0" and "100", so "100"
			// is returned.
			var minString = Format(UseIntegerTicksOnly ? (int)Math.Floor(min) : min, false);
			var maxString = Format(UseIntegerTicksOnly ? (int)Math.Ceiling(max) : max, false);

			return minString.Length > maxString.Length ? minString : maxString;
		}
	}

	internal class MajorTickLabelProviderHelper
	{
		private const double FormatLimit = 0.0000000000001;

		internal static bool IsConsideredZero(double value, bool logarithmicAxis)
		{
			// On a logarithmic axis nothing counts as zero, so tiny positive values keep their
			// real labels.
			if (logarithmicAxis)
			{
				return false;
			}
			return Math.Abs(value) <= FormatLimit;
		}
	}
}
