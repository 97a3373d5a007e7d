/*
 * Declares a disposable standby runner whose stop call reports an ExitCode.
 */
using Solrato.InstrumentCommunication;
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	internal interface IStandbyIdleRunner : IDisposable
	{
		bool IsOnline { get; set; }

		void StartStandbyIfNeeded();
		ExitCode StopStandbyIfNeeded();
	}
}
