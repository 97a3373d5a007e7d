/*
 * Keeps a type-keyed registry of instrument module handlers and extra service objects, and drives
 * the handlers through their connect lifecycle. Add puts a handler both in the lookup dictionary
 * and in the ordered list that the lifecycle loops walk. AddCustomInterface fills only the
 * dictionary, so those objects can be looked up but receive no lifecycle calls. Each lifecycle
 * method sets a handler's ModuleHandlerState before calling the matching handler method, in the
 * order the handlers were added. The collections are read and changed only under a lock on the
 * instance, and the loops walk a copied array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    [Export(typeof(ModuleHandlerManager))]
    public class ModuleHandlerManager
    {
	    private readonly ILogger _logger;

		private const string LogPrefix = "ModuleHandlerManager.";

        internal IEnumerable<IInstrumentModuleHandler> Modules
        {
		    get
	        {
                return GetModuleHandlerSnapshot();
            }
        }

		/// <summary>
		/// Keeps handlers in the order they were added, which is the order every lifecycle loop
		/// uses.
		/// </summary>
		private readonly List<IInstrumentModuleHandler> _moduleHandlers = new();

	    public ModuleHandlerManager()
        {
            _logger = LogManager.GetLogger<ModuleHandlerManager>(this);
        }

	    internal void Clear()
        {
		    lock (this)
	        {
                _moduleDictionary.Clear();
                _moduleHandlers.Clear();
            }
        }

	    /// <summary>
	    /// Keyed by the handler's runtime type, so a second handler of the same type throws from
	    /// Dictionary.Add. The dictionary throws before the list is changed, so the two stay in
	    /// step.
	    /// </summary>
	    internal void Add(IInstrumentModuleHandler module)
        {
            lock (this)
            {
                _moduleDictionary.Add(module.GetType(), module);
                _moduleHandlers.Add(module);
            }
        }

        /// <summary>
        /// Keyed by the generic argument rather than the object's runtime type, so lookups must use
        /// the same interface type that was used to add the object.
        /// </summary>
        public void AddCustomInterface<T>(T customInterface)
        {
		    lock (this)
	        {
                _moduleDictionary.Add(typeof(T), customInterface);
            }
        }

		/// <summary>
		/// Throws if no entry exists for T. Entries added as custom interfaces can also be returned
		/// here if their key type is a handler type.
		/// </summary>
		internal T GetModuleHandler<T>() where T : IInstrumentModuleHandler
        {
            lock(this)
            {
                return (T)_moduleDictionary[typeof(T)];
            }
        }

        public T GetCustomInterface<T>()
        {
            lock(this)
            {
                return (T)_moduleDictionary[typeof(T)];
            }
        }

        private readonly Dictionary<Type, object> _moduleDictionary = new();

		/// <summary>
		/// Copies the list under the lock, so loops can call into handlers without holding the
		/// lock, and a concurrent Add or Clear does not disturb an ongoing loop.
		/// </summary>
		private IInstrumentModuleHandler[] GetModuleHandlerSnapshot()
        {
		    lock (this)
	        {
                return _moduleHandlers.ToArray();
            }
        }

        internal void InitializeAfterConstruction(List<IInitializationError> initializationErrors)
        {
			foreach (IInstrumentModuleHandler module in GetModuleHandlerSnapshot())
			{
			    module.ModuleHandlerState = ModuleHandlerState.Initialized;
			    module.InitializeAfterConstruction(this, initializationErrors);
			}
		}

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(Connect)}"));
            }
            foreach (IInstrumentModuleHandler module in GetModuleHandlerSnapshot())
            {
			    module.ModuleHandlerState = ModuleHandlerState.Connected;
                module.Connect(address, connectionInitializationErrors);
            }
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(Connect)}"));
            }
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, List<IInitializationError> initializationErrors)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(SetupAfterConnect)}"));
            }
            foreach (IInstrumentModuleHandler module in GetModuleHandlerSnapshot())
            {
			    module.ModuleHandlerState = ModuleHandlerState.ConnectedAndSetup;
                module.SetupAfterConnect(instrumentData, this, initializationErrors);
            }
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(SetupAfterConnect)}"));
            }
        }

		/// <summary>
		/// Works in three full phases: every handler is disconnected, then every handler is
		/// connected, then every handler is set up. This way a handler's setup can rely on all of
		/// the others already being connected to the new address.
		/// </summary>
		public void Reconnect(InstrumentAddress address, InstrumentProperties instrumentData, List<IInitializationError> connectionInitializationErrors)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(Reconnect)}"));
            }

		    var modules = GetModuleHandlerSnapshot();

			foreach (IInstrumentModuleHandler module in modules)
			{
				module.ModuleHandlerState = ModuleHandlerState.Disconnected;
				module.Disconnect();
			}

			foreach (IInstrumentModuleHandler module in modules)
			{
				module.ModuleHandlerState = ModuleHandlerState.Connected;
				module.Connect(address, connectionInitializationErrors);
			}

			foreach (IInstrumentModuleHandler module in modules)
			{
				module.ModuleHandlerState = ModuleHandlerState.ConnectedAndSetup;
				module.SetupAfterConnect(instrumentData, this, connectionInitializationErrors);
			}

			if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(Reconnect)}"));
            }
        }

        public void Disconnect()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(Disconnect)}"));
            }
            foreach (IInstrumentModuleHandler module in GetModuleHandlerSnapshot())
            {
			    module.ModuleHandlerState = ModuleHandlerState.Disconnected;
                module.Disconnect();
            }
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(Disconnect)}"));
            }
        }

        /// <summary>
        /// Returns true when no handlers are registered, because All is true for an empty sequence.
        /// </summary>
        public bool IsOnline => GetModuleHandlerSnapshot().All(m => m.IsOnline);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetOfflineModuleNames()
        {
            var offlineModuleNames = GetModuleHandlerSnapshot().Where(m => !m.IsOnline).Select(m => FormattableString.Invariant($"{m.GetType().Name}({m.ModuleHandlerState})")).ToList();
            return string.Join(", ", offlineModuleNames);
        }
    }
}
