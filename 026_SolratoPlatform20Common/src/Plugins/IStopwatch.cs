/*
 * Internal timing contract whose members match those of System.Diagnostics.Stopwatch.
 */
namespace Solrato.Platform20.Common.Plugins
{
	internal interface IStopwatch
	{
		void Reset();
		void Restart();
		void Start();
		void Stop();

		long ElapsedMilliseconds { get; }
		bool IsRunning { get; }
	}
}
