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

		public InjectEvent(float time, bool level)
		{
			Time = time;
			Level = level;
			Processed = false;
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
