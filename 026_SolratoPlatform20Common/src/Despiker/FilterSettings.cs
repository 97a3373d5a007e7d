/*
 * Keeps two FilterSetting instances, standard and high, for one sample period, and converts them
 * to and from a float dictionary keyed by the public constants. GetFilterSetting hands out the
 * live instance, so setting its properties changes this object directly. SetConfigParameters
 * instead replaces both instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Despiker
{
	public class FilterSettings
	{
		public const string StandardFilterLengthKey = "FilterLengthInSecondsForSensorgramSpikeReducer";
		public const string StandardFilterSizeKey = "FilterSizeInSecondsForSensorgramSpikeReducer";
		public const string StandardStartOffsetKey = "StartOffsetFromInjectInSecondsForSensorgramSpikeReducer";
		public const string HighFilterLengthKey = "HighFilterLengthInSecondsForSensorgramSpikeReducer";
		public const string HighFilterSizeKey = "HighFilterSizeInSecondsForSensorgramSpikeReducer";
		public const string HighStartOffsetKey = "HighStartOffsetFromInjectInSecondsForSensorgramSpikeReducer";

		private FilterSetting _standardFilterSettings;
		private FilterSetting _highFilterSettings;
		private readonly double _samplePeriod;

		public FilterSettings(double samplePeriod)
		{
			_samplePeriod = samplePeriod;
			_standardFilterSettings = new FilterSetting(samplePeriod);
			_highFilterSettings = new FilterSetting(samplePeriod);
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public Dictionary<string, float> GetConfigParameters()
		{
			// FilterSize is reported in seconds after rounding to whole samples, so it can differ
			// from the value that was set.
			return new Dictionary<string, float>
			{
				{StandardFilterLengthKey, (float)_standardFilterSettings.LengthToFilter},
				{StandardFilterSizeKey, (float)_standardFilterSettings.FilterSize},
				{StandardStartOffsetKey, (float)_standardFilterSettings.StartOffsetFromEvent},
				{HighFilterLengthKey, (float)_highFilterSettings.LengthToFilter},
				{HighFilterSizeKey, (float)_highFilterSettings.FilterSize},
				{HighStartOffsetKey, (float)_highFilterSettings.StartOffsetFromEvent}
			};
		}

		public void SetConfigParameters(Dictionary<string, float> parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			// The standard setting is replaced before the high keys are checked. If the high
			// values are out of range, the exception leaves the new standard setting in place.
			_standardFilterSettings = SetFilterSetting(parameters, StandardFilterLengthKey, StandardFilterSizeKey, StandardStartOffsetKey);
			_highFilterSettings = SetFilterSetting(parameters, HighFilterLengthKey, HighFilterSizeKey, HighStartOffsetKey);
		}

		private FilterSetting SetFilterSetting(Dictionary<string, float> parameters, string filterLengthKey, string filterSizeKey, string startOffsetKey)
		{
			// A missing key falls back to 8, 2.5 and -3, the same values as the one-argument
			// FilterSetting constructor. Here they still go through the four-argument constructor
			// and its adjustment for sample periods above 0.99.
			var filterLength = parameters.ContainsKey(filterLengthKey) ? parameters[filterLengthKey] : 8;
			var filterSize = parameters.ContainsKey(filterSizeKey) ? parameters[filterSizeKey] : 2.5;
			var startOffset = parameters.ContainsKey(startOffsetKey) ? parameters[startOffsetKey] : -3;

			// An offset must not be positive, so the window starts at or before the event time.
			if (filterLength < 0 || filterSize < 0 || startOffset > 0)
			{
				throw new ArgumentException("offset must be <= 0, filter length >= 0 and filterSize >=0");
			}

			return new FilterSetting(_samplePeriod, filterLength, filterSize, startOffset);
		}

		public FilterSetting GetFilterSetting(bool level)
		{
			if (!level)
			{
				return _standardFilterSettings;
			}
			return _highFilterSettings;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public int GetMaxFilterSizeInSamples()
		{
			// The larger of the two sizes in samples, which MedianFilterSensorgram uses to decide
			// how many newer samples to buffer.
			return Math.Max(_standardFilterSettings.GetFilterSizeInSamples(), _highFilterSettings.GetFilterSizeInSamples());
		}
	}
}
