/*
 * Contract for a disposable monitor that runs a command line, sends value changes to a handler per
 * key, raises Ready, and can be killed.
 */
using System;
using Solrato.InstrumentCommunication.EventArgs;

namespace InstrumentSimulator
{
	public interface IInstrumentKeyValueMonitor : IDisposable
	{
		bool IsBusy { get; }

		void Start(string commandLine);
		void StartWhenOnline(string commandLine, bool restartIfAborted);

		void AddKeyHandler(string key, Action<string> valueChangedHandler);

		void InstallUpdatedHandler(Action updatedAction, bool waitForGo);

		void Kill();

		event EventHandler<ReadyEventArgs> Ready;
	}
}
