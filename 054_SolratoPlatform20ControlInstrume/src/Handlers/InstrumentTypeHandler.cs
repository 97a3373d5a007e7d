/*
 * Publishes the instrument type, taken from the instrument properties after connecting, into the
 * settable value given to the constructor. It opens no connection of its own.
 */
using System;
using System.Collections.Generic;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal sealed class InstrumentTypeHandler : IInstrumentModuleHandler
    {
        public InstrumentTypeHandler(ISettableValue<string> instrumentType)
        {
            InstrumentType = instrumentType ?? throw new ArgumentNullException(nameof(instrumentType));
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public bool IsOnline { get; private set; }
        public ISettableValue<string> InstrumentType { get; }

        public bool Abort()
        {
            return true;
        }


        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            // Nothing to do
        }

        public void Disconnect()
        {
            // Nothing to do
        }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // Nothing to do
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // IsOnline is set only here; nothing in this class sets it back to false, Disconnect
            // included.
            InstrumentType.SetValue(instrumentData.InstrumentType);
            IsOnline = true;
        }
    }
}
