/*
 * Declares the contract for one instrument module handler: construction-time initialization,
 * connecting to an address, setup from instrument properties, disconnecting and aborting, plus a
 * settable handler state and an online flag.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	internal interface IInstrumentModuleHandler
	{
		ModuleHandlerState ModuleHandlerState { get; set; }

		/// <summary>
		/// Initialization, connect and setup each receive the caller's list of initialization
		/// errors instead of returning errors.
		/// </summary>
		void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors);

		void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors);
		void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors);

		void Disconnect();

		bool Abort();

		bool IsOnline { get; }
	}

	internal enum ModuleHandlerState
	{
		None,
		Initialized,
		Connected,
		ConnectedAndSetup,
		Disconnected
	}
}
