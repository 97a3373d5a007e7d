/*
 * Holds one despiking window: how long to filter, where to start relative to an event, and a
 * filter size. The filter size is stored as a whole number of samples and read back in seconds.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Despiker
{
	public class FilterSetting
	{
		private readonly double _samplePeriod;
		private int _filterSize;

		public double LengthToFilter { get; set; }

		public double StartOffsetFromEvent { get; set; }

		public double FilterSize
		{
			get { return _filterSize * _samplePeriod; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(nameof(value));
				}
				// Example: with a 0.1 s sample period, 2.5 s becomes 25 samples; with a 1 s
				// period, 2.5 becomes 3 and FilterSize then reads 3.
				_filterSize = (int)Math.Round(value / _samplePeriod, MidpointRounding.AwayFromZero);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public int GetFilterSizeInSamples()
		{
			return _filterSize;
		}

		public FilterSetting(double samplePeriod)
		{
			_samplePeriod = samplePeriod;
			LengthToFilter = 8;
			FilterSize = 2.5d;
			StartOffsetFromEvent = -3;
		}

		public FilterSetting(double samplePeriod, double lengthToFilter, double filterSize, double startOffset)
		{
			_samplePeriod = samplePeriod;
			// For sample periods above 0.99 s, length 8, size 2.5 and offset -3 become 10, 4 and
			// -3.
			if (samplePeriod > 0.99) // 1 Hz sampling rate
			{
				lengthToFilter += 2;
				lengthToFilter = (int)Math.Round(lengthToFilter, MidpointRounding.AwayFromZero);
				filterSize += 1;
				filterSize = (int)Math.Round(filterSize, MidpointRounding.AwayFromZero);
				startOffset = (int)Math.Round(startOffset, MidpointRounding.AwayFromZero);
			}
			LengthToFilter = lengthToFilter;
			FilterSize = filterSize;
			StartOffsetFromEvent = startOffset;
		}
	}
}
