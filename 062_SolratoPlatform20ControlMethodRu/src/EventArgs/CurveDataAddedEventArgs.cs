/*
 * Event data for a batch of curve points, holding x values, y values and optional dip warning
 * values in lists copied from the inputs. TryAppendData merges further points into the same event
 * until it has been sent, and CurrentTrigTime reports the last x value as the trigger time.
 */
using Solrato.Platform20.Control.MethodRun.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class CurveDataAddedEventArgs : CurveBaseEventArgs, ITimeTriggerSource
	{
		private readonly List<float> _xValues;

		private readonly List<double> _yValues;

		private List<int> _dipWarnings;

		public int TriggerId => CurveClientDataSlot.SlotId;

		public float CurrentTrigTime
		{
			get
			{
				if (_xValues != null && _xValues.Count > 0)
				{
					return _xValues[_xValues.Count - 1];
				}
				// With no x values the trigger time is -100.
				return -100f;
			}
		}

		public IReadOnlyList<float> XValues => _xValues;

		public IReadOnlyList<double> YValues => _yValues;

		public IReadOnlyList<int> DipWarningsValues => _dipWarnings;

		internal string TraceId
		{
			get;
			private set;
		}

		public CurveDataAddedEventArgs(ClientDataSlot clientCurveDataSlot, IEnumerable<float> xValues, IEnumerable<double> yValues, IEnumerable<int> qValues, string curveTraceId)
			: base(clientCurveDataSlot)
		{
			_xValues = xValues.ToList();
			_yValues = yValues.ToList();
			TraceId = curveTraceId;
			_dipWarnings = qValues?.ToList();
		}

		internal bool TryAppendData(IEnumerable<float> xValues, IEnumerable<double> yValues, IEnumerable<int> qValues)
		{
			// Checked under a lock on this instance: once HasBeenSent is true, nothing is appended
			// and false is returned.
			lock (this)
			{
				if (HasBeenSent)
				{
					return false;
				}
				_xValues.AddRange(xValues);
				_yValues.AddRange(yValues);
				if (qValues != null)
				{
					// The list is null when the constructor got no qValues; the first non-null
					// batch creates it.
					if (_dipWarnings == null)
					{
						_dipWarnings = qValues.ToList();
					}
					else
					{
						_dipWarnings.AddRange(qValues);
					}
				}
				return true;
			}
		}
	}
}
