/*
 * Value key for a curve built from its origin's run number and cycle number, so two instances with
 * the same pair are equal. The hash is computed once in the constructor.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges
{
	public class RunNumberAndCycleNumber
	{
		readonly int _runNumber;
		readonly short _cycleNumber;
		readonly int _hashCode;

        public RunNumberAndCycleNumber(ICurveModel curve)
		{
			if (curve == null)
			{
				throw new ArgumentNullException("curve");
			}

			_runNumber = curve.CurveOrigin.RunNumber;
			_cycleNumber = curve.CurveOrigin.CycleNumber;

			// Example: run 1, cycle 2 gives 23*31+1 = 714, then 714*31+2 = 22136.
			_hashCode = 23;
			_hashCode = _hashCode * 31 + _runNumber;
			_hashCode = _hashCode * 31 + _cycleNumber;
		}

		public override bool Equals(object obj)
        {
			var other = obj as RunNumberAndCycleNumber;
			if (other != null)
			{
				if (_runNumber.Equals(other._runNumber))
				{
					if (_cycleNumber.Equals(other._cycleNumber))
					{
						return true;
					}
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			return _hashCode;
		}
	}
}
