using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.Despiker
{
	public class InjectEvent : IComparer<InjectEvent>
	{
		public float Time { get; private set; }

		public bool Level { get; private set; }

		public bool Processed { get; set; }

		/// <summary>
		/// Which filter settings apply; a level event is ExtraDespiking, any other Standard unless
		/// given.
		/// </summary>
		public DespikerInjectEventType Type { get; private set; }

		private InjectRangeProvider _rangeProvider;

		public InjectEvent(float time, bool level)
		{
			Time = time;
			Level = level;
			Type = level ? DespikerInjectEventType.ExtraDespiking : DespikerInjectEventType.Standard;
			Processed = false;
		}

		public InjectEvent(float time, DespikerInjectEventType type) : this(time, type == DespikerInjectEventType.ExtraDespiking)
		{
			Type = type;
		}

		/// <summary>
		/// An event whose filter range is fixed from the settings the provider gives for its type.
		/// </summary>
		public InjectEvent(float time, DespikerInjectEventType type, IFilterInfoProvider filterInfoProvider) : this(time, type)
		{
			_rangeProvider = new InjectRangeProvider(this, filterInfoProvider);
		}

		/// <summary>
		/// Whether the time lies in the filtered range; false for an event made without a filter
		/// info provider.
		/// </summary>
		public bool InsideRange(float time)
		{
			return _rangeProvider != null && _rangeProvider.InsideRange(time);
		}

		public InjectEvent(float time) : this(time, false)
		{

		}

		public InjectEvent()
		{
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool InsideRange(double time, double startOffsetInSeconds, double lengthToFilterInSeconds)
		{
			double start = Time + startOffsetInSeconds;
			double end = start + lengthToFilterInSeconds;

			if (time > end)
			{
				Processed = true;
			}

			return time >= start && time <= end;
		}

		public int Compare(InjectEvent x, InjectEvent y)
		{
			if (x == null) throw new ArgumentNullException(nameof(x));
			if (y == null) throw new ArgumentNullException(nameof(y));

			return x.Time.CompareTo(y.Time);
		}
	}
}
