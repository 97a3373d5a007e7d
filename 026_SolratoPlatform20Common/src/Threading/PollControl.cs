/*
 * Lets polled code stop, pause or resume polling and read its status: running, paused, stopped or
 * error.
 */
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Common.Threading
{
	public interface IPollControl
	{
		void StopPolling();
		void PausePolling();
		void ResumePolling();

		PollStatus Status { get; }
	}

	public enum PollStatus
	{
		Running,
		Paused,
		Stopped,
		Error
	}
}
