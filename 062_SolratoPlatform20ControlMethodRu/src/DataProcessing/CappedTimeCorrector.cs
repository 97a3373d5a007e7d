/*
 * Wraps another time corrector and keeps its correction inside a millisecond range. Each
 * correction is converted to milliseconds and checked against the limits. One outside them is
 * logged, stored in ErrorMessage, queued as a low-priority run-time error and replaced by the
 * nearest limit in seconds. GetCorrectedTimeMillis adds the capped correction to the raw time.
 */
using System.Globalization;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
	public class CappedTimeCorrector: ITimeCorrector
	{
		private readonly ITimeCorrector _corrector;
		private readonly int _minMillis;
		private readonly int _maxMillis;
		private readonly string _nameUsedInLog;

		/// <summary>
		/// Shared by all instances. The constructor sets it only while it is still null, so a
		/// logger put in through LoggerForTest is kept.
		/// </summary>
		private static ILogger? _logger = null;
		internal static ILogger LoggerForTest
		{
			get { return _logger!; }
			set { _logger = value; }
		}

		/// <summary>
		/// Holds the last out-of-range message; a later in-range correction does not clear it.
		/// </summary>
		public string? ErrorMessage { get; private set; } = null;

		public bool IsErrorDetected => !string.IsNullOrWhiteSpace(ErrorMessage);

		public CappedTimeCorrector(ITimeCorrector corrector, int minMillis, int maxMillis, string nameUsedInLog)
		{
			if (_logger == null)
			{
				_logger = LogManager.GetLogger(this);
			}
			_corrector = corrector;
			_minMillis = minMillis;
			_maxMillis = maxMillis;
			_nameUsedInLog = nameUsedInLog;
		}

		public float GetTimeCorrection(int timeMillis)
		{
			var timeCorrection = _corrector.GetTimeCorrection(timeMillis);
			var timeCorrectionMillis = Common.SecondsToMillis(timeCorrection);
			// With limits -2000 and 2000 ms, an inner correction of 3.5 s that converts above 2000
			// ms is returned as 2.0 s.
			if ((timeCorrectionMillis < _minMillis) || (timeCorrectionMillis > _maxMillis))
			{
				ErrorMessage = string.Format(CultureInfo.InvariantCulture, "Invalid/unacceptable time correction at time {0} ms: {1} s, allowed range {2} - {3}; {4}",
					timeMillis, timeCorrection, _minMillis / 1000.0, _maxMillis / 1000.0, _nameUsedInLog);
				_logger!.Error(ErrorMessage);
				RunTimeError.QueueLowPriorityError(MethodRunExitCode.TimeCorrectionOutsideAcceptableLimitsDetected);
				if (timeCorrectionMillis < _minMillis)
				{
					timeCorrection = _minMillis / 1000f;
				}
				else if (timeCorrectionMillis > _maxMillis)
				{
					timeCorrection = _maxMillis / 1000f;
				}
			}
			return timeCorrection;
		}

		public int GetCorrectedTimeMillis(int rawTimeMillis)
		{
			return rawTimeMillis + Common.SecondsToMillis(GetTimeCorrection(rawTimeMillis));
		}
	}
}
