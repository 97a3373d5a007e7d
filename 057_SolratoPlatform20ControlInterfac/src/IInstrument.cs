/*
 * Models one connected instrument. It exposes identity strings, connection and abort state, chip,
 * standby, temperatures, light, hotel door and pump state as properties, and raises change events
 * for several of them. Its commands cover connecting, service mode, configuration reload,
 * aborting, stopping an activity by request id and usage logging. It also checks an IFC
 * manufacture code against other instruments and the database. It extends IMdlPrerunner and
 * IInstrumentBasedHelpSelection, and hands out collaborators such as IInstrumentData,
 * IInstrumentDiagnostics, IHotel, IInjectionStopper and IRuntimeAndConsumption.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Control.Interfaces.Defines;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IInstrument : IMdlPrerunner, IInstrumentBasedHelpSelection
    {
        string InstrumentId { get; }
        string InstrumentType { get; }
        string InstrumentKey { get; }
        /// <summary>
        /// EnvironmentChanged carries plain EventArgs, so the new values have to be read from this
        /// property.
        /// </summary>
        SerializableSectionStringDictionary Environment { get; }
        AbortState AbortState { get; }
        InstrumentState InstrumentState { get; }
        InstrumentAddress Address { get; }
        ConnectionState ConnectionState { get; }
        bool IsOnline { get; }
        bool IsConnectionBlocked { get; }
        /// <summary>
        /// A mutable List paired with InitializationErrorsChanged; IControlSoftware exposes the
        /// same list type.
        /// </summary>
        List<IInitializationError> InitializationErrors { get; }
        Instrument CurrentInstrument { get; }
        IInstrumentConnectionMasterSwitch InstrumentConnectionMasterSwitch { get; }
        FullSystemConfiguration SystemConfiguration { get; }
        /// <summary>
        /// These plain EventHandler notifications carry no payload, so a handler reads the matching
        /// property (AbortState, InstrumentState, CurrentChip, CurrentInstrument, IsOnline,
        /// Environment, HasInstrumentBootErrors) after the event.
        /// </summary>
        event System.EventHandler InitializationErrorsChanged;
        event System.EventHandler AbortStateChanged;
        event System.EventHandler InstrumentStateChanged;
        event System.EventHandler CurrentChipChanged;
        event System.EventHandler CurrentInstrumentChanged;
        event System.EventHandler IsOnlineChanged;
        event System.EventHandler EnvironmentChanged;
        event System.EventHandler HasInstrumentBootErrorsChanged;
        /// <summary>
        /// Typed events whose EventArgs carry the change itself, for connection, chip, standby and
        /// temperature state.
        /// </summary>
        event System.EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        event System.EventHandler<ChipStateChangedEventArgs> ChipStateChanged;
        event System.EventHandler<StandbyStateChangedEventArgs> StandbyStateChanged;
        event System.EventHandler<TemperatureChangedEventArgs> TemperatureChanged;
        
        /// <summary>
        /// Paired with EnableServiceMode, which takes a bool and returns nothing.
        /// </summary>
        event System.EventHandler<InstrumentServiceModeChangedEventArgs> InstrumentServiceModeChanged;
        event System.EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;
        event System.EventHandler<InstrumentActivityRemovedEventArgs> InstrumentActivityListItemRemovedOnRequest;
        event System.EventHandler<InstrumentActivityListClearedEventArgs> InstrumentActivityListCleared;
        event System.EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
        event System.EventHandler<InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdateDuringRun;
        event System.EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;
        event System.EventHandler InstrumentActivityRemainingTimeChanged;

        void Connect(string address);
        void Disconnect();
        bool HasInstrumentBootErrors { get; }
        void EnableServiceMode(bool enable);

        void ReloadConfiguration();
        void ClearInstrumentBootErrors();
        /// <summary>
        /// Three bool checks on an IFC manufacture code: use in another instrument, existence in
        /// the database, and existence under a different IFC type.
        /// </summary>
        bool IsIfcUsedInOtherInstrument(string manufactureCode);
        bool IsIfcExistingInDatabase(string manufactureCode);
        bool IsExistingIfcInDatabaseOfADifferentIfcType(string manufactureCode);

        /// <summary>
        /// IsAbortEnabled and IsAborting are separate flags; StopActivity targets one request id
        /// and reports with a bool.
        /// </summary>
        bool IsAbortEnabled { get; }

        bool IsAborting { get; }

        void Abort(bool washAfterAbort);
        bool StopActivity(System.Guid requestId);
        
        void LogUsageStart(string name);
        void LogUsageReady(string name, InstrumentActivityState state);
        void LogUsageFailed(string name, string errorCode);

        System.TimeSpan GetUsageTime(string name);
        string GetFormattedUsageData(string dataId);

        Chip CurrentChip { get; }
        ChipState ChipState { get; }
        /// <summary>
        /// IEnumerable here, while IControlSoftware's property of the same name is a
        /// ReadOnlyCollection.
        /// </summary>
        IEnumerable<IChipType> SupportedChipTypes { get; }
        bool StandbyEnabled { get; }
        StandbyState StandbyState { get; }
        System.TimeSpan StandbyRemainingTime { get; }
        System.TimeSpan InstrumentActivityRemainingTime { get; }
        System.TimeSpan InstrumentActivityEstimatedTime { get; }
        System.TimeSpan InstrumentActivityTotalTime { get; }
        /// <summary>
        /// Temperatures are floats; the analysis side has current, target and a stability flag,
        /// while the tray side has only current and target.
        /// </summary>
        float AnalysisTemperature { get; }
        float AnalysisTargetTemperature { get; }
        bool AnalysisTemperatureStable { get; }
        float TrayTemperature { get; }
        float TrayTargetTemperature { get; }
        bool LightOn { get; }
        bool DoorOpen { get; }
        bool DoorLocked { get; }
        
        LoadedAutosamplerTray LoadedTray { get; }
        IHotel Hotel { get; }

        bool PumpsClamped { get; }
        IInstrumentData InstrumentData { get; }
        IInstrumentDiagnostics InstrumentDiagnostics { get; }
        bool IsInstrumentActivityListEmptyAndIdle { get; }
        InstrumentActivityState QueueActivityState { get; }
        IInstrumentMethod CurrentMethod { get; }
        MethodState MethodState { get; }
        int CurrentCycleNumber { get; }
        IInstrumentNotifications Notifications { get; }
        IRuntimeAndConsumption RuntimeAndConsumption { get; }
        IWaitForTemperature WaitForTemperature { get; }

        IInjectionStopper InjectionStopper { get; }

        bool IsMultiStepActivityActiveFeedback { get; set; }
        void SendBufferPositionAndOptionReceiveConfirmationToInstrument(BufferPosition position, BufferSelectorOption selectorOptions);
        IBuffer Buffer { get; }
        void RefreshCurrentChipWithChipHandler(System.Guid chipId);

        void VerifyIfcManufactureCodeIsUnchanged();

        /// <summary>
        /// Limits given as ints; the second counts flow cells per channel.
        /// </summary>
        int MaxChannels { get; }
        int MaxFlowCellsPerChannel { get; }
    }
}
