/*
 * Constructs IfcHandler with a required IFC type setter and provides its disposal. An explicit
 * Dispose disconnects the handler, which clears the address, marks it offline and resets the IFC
 * model to empty data. The finalizer only marks the handler disposed.
 */
using System;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.DAL.Entity;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal partial class IfcHandler : IInstrumentModuleHandler
    {
        /// <summary>
        /// After the first Dispose this is true, so repeated calls do nothing.
        /// </summary>
        private bool _disposed;

        #region Additional constructors

        public IfcHandler(ISettableValue<string> ifcTypeSetter)
        {
            this.Logger = LogManager.Instance.GetLogger(this.GetType());
            if (this.Logger.IsDebugEnabled) { this.Logger.Debug("Creating IfcHandler"); }

            IfcTypeSetter = ifcTypeSetter ?? throw new ArgumentNullException(nameof(ifcTypeSetter));

        }

        #endregion

        #region Dispose methods

        ~IfcHandler()
        {
            // Passing false skips Disconnect, so finalization touches no other object.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ((IInstrumentModuleHandler) this).Disconnect();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
