/*
 * Median-filters a stream of sensorgram samples only inside time windows around inject events and
 * leaves all other samples unchanged. Each incoming sample is appended to _data and _time. A
 * sample is given out only once GetMaxFilterSizeInSamples newer samples follow it, so every window
 * can read ahead; FlushLastData returns the remaining ones unfiltered. Events should be in time
 * order before the data they cover, because ProcessData uses the first matching event and drops
 * events once they are passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Common.Despiker
{
	public class MedianFilterSensorgram : IMedianFilterSensorgram, IFilterInfoProvider
	{
		private readonly double _samplePeriod;
		private readonly FilterSettings _filterSettings;
		private readonly HighFlowFilterSetting _highFlowFilterSetting;
		private readonly List<InjectEvent> _events;
		private readonly List<double> _data;
		private readonly List<float> _time;
		private bool _flushed;
		/// <summary>
		/// Index of the next buffered sample to give out; every sample before it has already been
		/// returned.
		/// </summary>
		private int _startIndex;
		
		/// <summary>
		/// float.MaxValue, returned as both time and value while too few samples are buffered to
		/// give one out.
		/// </summary>
		public const float NonValidResponse = 3.4028235E+38F;

		public MedianFilterSensorgram(double samplePeriod)
		{
			_samplePeriod = samplePeriod;
			_flushed = false;
			_data = new List<double>();
			_time = new List<float>();
			_events = new List<InjectEvent>();
			_filterSettings = new FilterSettings(_samplePeriod);
			_highFlowFilterSetting = new HighFlowFilterSetting(_samplePeriod);
			_startIndex = 0;
		}

		public void SetConfigParameters(Dictionary<string, float> parameters)
		{
			_filterSettings.SetConfigParameters(parameters);
			_highFlowFilterSetting.UpdateFilterSetting(parameters);
		}

		public Dictionary<string, float> GetConfigParameters()
		{
			return _filterSettings.GetConfigParameters();
		}

		public void SetLengthToFilter(int value, bool level)
		{
			_filterSettings.GetFilterSetting(level).LengthToFilter = value;
		}

		public void SetFilterSize(double value, bool level)
		{
			_filterSettings.GetFilterSetting(level).FilterSize = value;
		}

		public void SetStartOffsetFromEvent(int value, bool level)
		{
			_filterSettings.GetFilterSetting(level).StartOffsetFromEvent = value;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public double GetStandardStartOffsetFromEvent()
		{
			return _filterSettings.GetFilterSetting(false).StartOffsetFromEvent;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public double GetStandardFilterLengthFromEvent()
		{
			return _filterSettings.GetFilterSetting(false).LengthToFilter;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public double GetStandardFilterSizeFromEvent()
		{
			return _filterSettings.GetFilterSetting(false).FilterSize;
		}

		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public void AddEvents(List<float> eventTimes, List<bool> levels = null)
		{
			if (eventTimes == null)
			{
				throw new ArgumentNullException(nameof(eventTimes));
			}
			// Mismatched counts throw before any event is added. Without levels every event is
			// standard. Events are appended unsorted; AddAllData sorts them.
			if (levels != null && eventTimes.Count != levels.Count)
			{
				throw new ArgumentOutOfRangeException(nameof(eventTimes));
			}

			for (int i = 0; i < eventTimes.Count; i++)
			{
				if (levels == null)
				{
					_events.Add(new InjectEvent(eventTimes[i]));
				}
				else
				{
					_events.Add(new InjectEvent(eventTimes[i], levels[i]));
				}
			}
		}

		public void AddEventTime(float time)
		{
			_events.Add(new InjectEvent(time));
		}

		public void AddEvent(InjectEvent injectEvent)
		{
			_events.Add(injectEvent);
		}

		/// <summary>
		/// A high level (distorting) inject gets the extra despiking settings; any other inject the
		/// high flow settings when asked for, else the standard ones.
		/// </summary>
		public void CreateAndAddEvent(float time, bool isHighLevelDistortEvent, double? flowRate, bool useHighFlowSettings)
		{
			var type = isHighLevelDistortEvent ? DespikerInjectEventType.ExtraDespiking
				: useHighFlowSettings ? DespikerInjectEventType.HighFlow : DespikerInjectEventType.Standard;
			// This instance is passed as the filter info provider, so the event's own range check
			// uses the settings for its type.
			_events.Add(new InjectEvent(time, type, this));
		}

		/// <summary>
		/// As AddAllData with levels, but each event has its type; events of type None are not
		/// despiked.
		/// </summary>
		public double[] AddAllData(float[] time, double[] values, float[] events, DespikerInjectEventType[] types)
		{
			if (events != null && types != null && events.Length != types.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(events));
			}

			for (int i = 0; events != null && i < events.Length; i++)
			{
				// With no types array every event is Standard; events typed None are never added,
				// so they are not despiked.
				var type = types?[i] ?? DespikerInjectEventType.Standard;
				if (type != DespikerInjectEventType.None)
				{
					_events.Add(new InjectEvent(events[i], type, this));
				}
			}

			_events.Sort(new InjectEvent());
			// The events are already added and sorted, so null is passed to avoid adding them a
			// second time.
			return AddAllData(time, values, null);
		}

		/// <summary>
		/// Filters the data; returns the times and values that can be given out so far.
		/// </summary>
		public Tuple<List<float>, List<double>> AddData(float[] time, double[] values)
		{
			var times = time.ToList();
			var filtered = AddData(ref times, values);
			return Tuple.Create(times, filtered);
		}

		public float GetStartOffsetFromEvent(DespikerInjectEventType type)
		{
			// HighFlow reads the high flow setting, ExtraDespiking the high FilterSetting, and
			// every other type, None included, the standard one.
			return type == DespikerInjectEventType.HighFlow ? _highFlowFilterSetting.StartOffsetFromEvent
				: (float)_filterSettings.GetFilterSetting(type == DespikerInjectEventType.ExtraDespiking).StartOffsetFromEvent;
		}

		public float GetFilterLengthFromEvent(DespikerInjectEventType type)
		{
			return type == DespikerInjectEventType.HighFlow ? _highFlowFilterSetting.LengthToFilter
				: (float)_filterSettings.GetFilterSetting(type == DespikerInjectEventType.ExtraDespiking).LengthToFilter;
		}

		public float GetFilterSizeFromEvent(DespikerInjectEventType type)
		{
			return type == DespikerInjectEventType.HighFlow ? _highFlowFilterSetting.FilterSize
				: (float)_filterSettings.GetFilterSetting(type == DespikerInjectEventType.ExtraDespiking).FilterSize;
		}

		private int GetFilterSizeInSamples(DespikerInjectEventType type)
		{
			return type == DespikerInjectEventType.HighFlow ? _highFlowFilterSetting.GetFilterSizeInSamples()
				: _filterSettings.GetFilterSetting(type == DespikerInjectEventType.ExtraDespiking).GetFilterSizeInSamples();
		}

		private int GetMaxFilterSizeInSamples()
		{
			return Math.Max(_filterSettings.GetMaxFilterSizeInSamples(), _highFlowFilterSetting.GetFilterSizeInSamples());
		}

		/// <summary>
		/// Adds all data at once
		/// </summary>
		/// <param name="time">Time to the current data point</param>
		/// <param name="values"> Current data point value</param>
		/// <param name="events">Starting time points of events</param>
		/// <param name="levels">Filter level of each event; standard level when null</param>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public double[] AddAllData(float[] time, double[] values, float[] events, bool[] levels = null)
		{
			if (events != null)
			{
				if (levels != null)
				{
					AddEvents(events.ToList(), levels.ToList());
				}
				else
				{
					AddEvents(events.ToList(), null);
				}

				_events.Sort(new InjectEvent());
			}

			var tim = time.ToList();
			// Example: 10 samples with a largest filter size of 3 samples give 7 values here and
			// the last 3 from FlushLastData, so the result is as long as the input.
			var vals = AddData(ref tim, values.ToList());
			var tm = new List<float>();
			var tail = FlushLastData(ref tm);
			vals.AddRange(tail);

			return vals.ToArray();
		}

		public List<double> AddData(ref List<float> time, IReadOnlyList<double> values)
		{
			if (time == null)
			{
				throw new ArgumentNullException(nameof(time));
			}
			if (values == null)
			{
				throw new ArgumentNullException(nameof(values));
			}
			var newTime = new List<float>();
			var newVals = new List<double>();
			for (int i = 0; i <= time.Count - 1; i++)
			{
				var timeForData = time[i];
				var value = AddData(ref timeForData, values[i]);
				// Skips the sentinel, and also a NaN time, because NaN fails the < comparison.
				if (timeForData >= NonValidResponse || !(timeForData < NonValidResponse))
				{
					continue;
				}
				newTime.Add(timeForData);
				newVals.Add(value);
			}
			// The caller's list is replaced by the times of the values actually given out, so both
			// outputs stay parallel.
			time = newTime;
			return newVals;
		}

		public double AddData(ref float time, double value)
		{
			_data.Add(value);
			_time.Add(time);

			// Number of buffered samples beyond the look-ahead that is needed; once the buffer is
			// full this is 1 per call, and before that it is zero or less.
			long samples = Convert.ToInt32(Convert.ToInt32((_time.Count - _startIndex) - GetMaxFilterSizeInSamples()));

			if (samples <= 0)
			{
				// no data to return back
				time = NonValidResponse;
				return NonValidResponse; // set to NonValidResponse
			}

			time = _time[_startIndex];
			// A lone sample has nothing to filter against and is returned as it is.
			value = _time.Count > 1 ? ProcessData(_startIndex) : _data[_startIndex];
			// The index moves by samples; this is more than one only if the largest filter size
			// shrank since the previous call.
			_startIndex += (int)samples;

			return value;
		}

		/// <summary>
		/// Remaining data are returned unfiltered at the acquisition end, only once.
		/// These are the last maxFilterSizeInSamples data points, or all data when fewer were added.
		/// </summary>
		public List<double> FlushLastData(ref List<float> time)
		{
			// A second flush returns nothing, so the tail is given out only once.
			if (_flushed)
			{
				return new List<double>();
			}

			_flushed = true;

			var offset = GetMaxFilterSizeInSamples();

			if (offset < _time.Count)
			{
				// When AddData was called for each sample, the ones before these were already
				// given out.
				time = _time.GetRange(_time.Count - offset, offset);
				return _data.GetRange(_data.Count - offset, offset);
			}
				
			// With no more samples than the look-ahead, none were given out before, so all are
			// returned; the internal lists themselves are handed back.
			time = _time;
			return _data;
		}


		private double ProcessData(int index)
		{
			// Perform median filtering
			if (double.IsNaN(_data[index]))
			{
				return _data[index];
			}

			var returnValue = _data[index];
			var currentTime = _time[index];

			var processedEvent = false;
			foreach (var injectEvent in _events)
			{
				// For HighFlow events the length and offset below come from the high flow setting
				// instead.
				var filterSettings = _filterSettings.GetFilterSetting(injectEvent.Level);
				var highFlow = injectEvent.Type == DespikerInjectEventType.HighFlow;

				var filterLengthToFilter = highFlow ? _highFlowFilterSetting.LengthToFilter : filterSettings.LengthToFilter;
				var startOffsetFromEvent = highFlow ? _highFlowFilterSetting.StartOffsetFromEvent : filterSettings.StartOffsetFromEvent;

				// InsideRange also marks an event as processed once currentTime is past its range
				// end, so it is removed after the loop.
				if (injectEvent.InsideRange(currentTime, startOffsetFromEvent, filterLengthToFilter))
				{
					processedEvent |= injectEvent.Processed;
					// filter
					double startDiff = Math.Abs(currentTime - (injectEvent.Time + startOffsetFromEvent));
					double stopDiff = Math.Abs(currentTime - (injectEvent.Time + startOffsetFromEvent + filterLengthToFilter));

					// The half-width shrinks near either edge of the range. Example: period 1 s,
					// event at 100 s, offset -3 and length 10 give 97 to 107 s. At 98 s the nearer
					// edge is 1 s away, so with a 3-sample filter the half-width is 1 and the
					// median covers 3 samples.
					int minDiffInSamples = (int)Math.Round(Math.Min(startDiff, stopDiff) / _samplePeriod, MidpointRounding.AwayFromZero);
					var diffInSamples = Math.Min(GetFilterSizeInSamples(injectEvent.Type), minDiffInSamples);

					int startIndex = index - diffInSamples;
					// Near the start of the data the window would reach below index 0, so the raw
					// value is kept. The right side stays inside the buffer because of the
					// look-ahead kept by AddData.
					if (startIndex >= 0)
					{
						returnValue = Median(_data.GetRange(startIndex, diffInSamples * 2 + 1).Where(d => !double.IsNaN(d)).ToList());
					}
					else
					{
						returnValue = _data[index];
					}
					processedEvent |= injectEvent.Processed;
					// Only the first event whose range holds the time is used, so with overlapping
					// events the earlier one in the sorted list wins.
					break;
				}
				processedEvent |= injectEvent.Processed;
			}

			if (processedEvent)
			{
				// Removal waits until after the foreach, because changing _events during the
				// enumeration would throw.
				_events.RemoveAll(e => e.Processed);
			}

			return returnValue;
		}

		private static double Median(List<double> values)	
		{
			int numberCount = Convert.ToInt32(values.Count);

			if (numberCount == 0)
			{
				// ProcessData never passes an empty list, because the centre sample is not NaN.
				return 0;
			}

			values.Sort();

			// Sorts the fresh list in place. Example: 1, 9, 2, 5 sorts to 1, 2, 5, 9 and gives (2
			// + 5) / 2 = 3.5.
			if (numberCount % 2 == 0)
			{
				// Count is even, average two middle elements
				return (values[(int)(numberCount / 2.0) - 1] + values[(int)(numberCount / 2.0)]) / 2.0;
			}
			// Count is odd, return the middle element
			return values[(int)Math.Floor(numberCount / 2.0)];
		}
	}
}
