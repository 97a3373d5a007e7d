/*
 * Defines the facade a client uses to drive a connected instrument. It reports connection, chip,
 * standby, temperature, buffer, hotel door, light and method state through read-only properties
 * and change events, and accepts requests that mostly return an InstrumentActivityRequestResult.
 * Queued work is held as IInstrumentActivityQueuedRequest items identified by a System.Guid
 * request id, which later calls such as CompleteMethodRunWithUserInput, StartChipChangeStepDock or
 * the multi-step HandlingIsDone methods take back. Many members mirror IInstrument under the same
 * or close names, for example ActivityRemainingTime against InstrumentActivityRemainingTime and
 * HotelDoorOpen against DoorOpen.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;


namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Inherits IServiceModeWatcher and, on top of it, declares its own ServiceModeChanged event
    /// and a settable ServiceMode property.
    /// </summary>
    public interface IControlSoftware : Control.Interfaces.IServiceModeWatcher
    {
        /// <summary>
        /// Exposed as a mutable List of DAL Instrument entities, unlike SupportedChipTypes, which
        /// is wrapped in a ReadOnlyCollection.
        /// </summary>
        System.Collections.Generic.List<Solrato.Platform20.DAL.Entity.Models.Instrument> AvailableInstruments
        { get; }



        /// <summary>
        /// MethodRunStarted, MethodRunReady, MethodCycleStarted and MethodNotified use the same
        /// EventArgs types as the matching events of IInstrumentCallbackEvents, and
        /// MethodRunFailedToSaveToDatabase matches the one on IInstrument.
        /// </summary>
        event System.EventHandler<MethodRunStartedEventArgs> MethodRunStarted;
        event System.EventHandler<MethodRunReadyEventArgs> MethodRunReady;
        event System.EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;
        event System.EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;
        event System.EventHandler<MethodNotifiedEventArgs> MethodNotified;

        /// <summary>
        /// ActivityRemainingTimeChanged carries no data, so handlers read ActivityRemainingTime
        /// themselves; the started and ready events share their EventArgs types with IInstrument.
        /// </summary>
        event System.EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
        event System.EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;
        event System.EventHandler ActivityRemainingTimeChanged;

        event System.EventHandler<EventArgsInstrument.TemperatureChangedEventArgs> TemperatureChanged;
        event System.EventHandler<EventArgsInstrument.ChipStateChangedEventArgs> ChipStateChanged;

        event System.EventHandler CurrentChipChanged;

        /// <summary>
        /// Added, updated and removed-on-request share InstrumentActivityListItemEventArgs, while a
        /// reorder has its own args type; IInstrument's removal event uses
        /// InstrumentActivityRemovedEventArgs instead.
        /// </summary>
        event System.EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityAdded;
        event System.EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityUpdated;
        event System.EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityRemovedOnRequest; 
        event System.EventHandler<InstrumentActivityReorderedEventArgs> InstrumentActivityReordered;

        event System.EventHandler ConfigurationReloaded;

        event System.EventHandler ServiceModeChanged;

        Defines.ConnectionState ConnectionState { get; }
        System.Collections.Generic.List<Control.Interfaces.IInitializationError> InitializationErrors { get;}

        /// <summary>
        /// Reported as plain booleans next to the ConnectionState enum; the contract does not tie
        /// their values to one another.
        /// </summary>
        bool IsOnline { get; }

        bool IsConnecctionBlocked { get; }

        /// <summary>
        /// ServiceMode and IsMultiStepActivityActiveFeedback are the only settable properties here;
        /// every other property is read-only.
        /// </summary>
        ServiceModeLevel ServiceMode { get; set; }

        bool HasInstrumentBootErrors { get; }

        Solrato.Platform20.DAL.Entity.Models.Chip CurrentChip { get; }

        Defines.ChipState ChipState { get; }

        /// <summary>
        /// A ReadOnlyCollection here, whereas IInstrument exposes its SupportedChipTypes as
        /// IEnumerable.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IChipType> SupportedChipTypes { get; }

        IBuffer Buffer { get; }

        /// <summary>
        /// Returns nothing, so unlike the queue requests there is no
        /// InstrumentActivityRequestResult to inspect.
        /// </summary>
        void SendBufferPositionAndOptionReceiveConfirmationToInstrument(BufferPosition position, BufferSelectorOption selectorOptions);

        bool StandbyEnabled { get; }

        Defines.StandbyState StandbyState { get; }

        System.TimeSpan StandbyRemainingTime { get; }
        
        /// <summary>
        /// Instrument is a single IInstrument, while Instruments keys several by string;
        /// InstrumentType is a plain string, and GetDalInstrumentType returns the DAL entity
        /// instead.
        /// </summary>
        IInstrument Instrument { get; }
        InstrumentAddress InstrumentAddress { get; }
        string InstrumentId { get; }
        string InstrumentType { get; }
        Solrato.Platform20.DAL.Entity.Models.InstrumentType GetDalInstrumentType();
        Defines.InstrumentState InstrumentState { get; }
        System.Collections.Generic.Dictionary<string, IInstrument> Instruments { get; }
        IInstrumentDiagnostics InstrumentDiagnostics { get; }

        IInstrumentMethod CurrentMethod { get; }
        Defines.MethodState MethodState { get; }
        int CurrentMethodCycleNumber { get; }

        /// <summary>
        /// Remaining, estimated and total time of the running activity; only the remaining time has
        /// a change event.
        /// </summary>
        System.TimeSpan ActivityRemainingTime { get; }
        System.TimeSpan ActivityEstimatedTime { get; }
        System.TimeSpan ActivityTotalTime { get; }

        string StatusMessage { get; }
        
        /// <summary>
        /// A mutable List; RemoveInstrumentActivityFromList, ReorderInstrumentActivity and
        /// IndexOfInstrumentActivityInList work on the same item type.
        /// </summary>
        System.Collections.Generic.List<IInstrumentActivityQueuedRequest> QueuedInstrumentActivityList { get; }
        /// <summary>
        /// One instant request standing on its own and one taken from the queued list, both of the
        /// concrete InstrumentActivityInstantRequest type.
        /// </summary>
        InstrumentActivityInstantRequest InstantInstrumentActivityItem { get;}
        InstrumentActivityInstantRequest InstantInstrumentActivityItemFromQueuedList { get; }
        IInstrumentActivityQueuedRequest CurrentRunningInstrumentActivity { get; }
        IInstrumentActivityQueuedRequest CurrentRunningMultiStepActivity { get; }
        IWaitForTemperature WaitForTemperature { get; }
        IInjectionStopper InjectionStopper { get; }

        /// <summary>
        /// Three separate checks: something running now, something waiting, and something added but
        /// not yet confirmed; each returns only a bool, with no detail about which request matched.
        /// </summary>
        bool AnySingleStepOrMultiStepActivityOngoing();
        bool AnySingleStepOrMultiStepActivitiesPending();
        bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed();

        /// <summary>
        /// Takes no request id, unlike the later step and HandlingIsDone calls that need one.
        /// </summary>
        InstrumentActivityRequestResult AddToolToQueue(string toolName ,string toolId, IMultistepDriverCallback multiStepDriverCallback);

        /// <summary>
        /// Compared with StartToolStepMethodRun, it takes an extra AdditionalRunDescription but no
        /// runDescription, saveRun or folderId.
        /// </summary>
        InstrumentActivityRequestResult StartToolStepMethodRunAskForRunName(System.Guid requestId,
                                                                            string mdlMethod, 
                                                                            System.Collections.Generic.List<IRackTray> rackTrays,
                                                                            string toolDisplayName,
                                                                            string runName,
                                                                            Solrato.Platform20.DAL.Entity.Models.MethodTemplate method,
                                                                            System.Guid runId,
                                                                            IStartMethodActivityProcessor processor,
                                                                            IMethodRunCallback callback, 
                                                                            bool doNotCheckRunOptions,
                                                                            bool keepStandbyRunning,
                                                                            bool allowStartWithoutChip,
                                                                            IRuntimePredictor runtimePredictor,
                                                                            string AdditionalRunDescription);

        /// <summary>
        /// The attribute only silences code-analysis rule CA1026 for this member; both variants
        /// share the doNotCheckRunOptions, keepStandbyRunning and allowStartWithoutChip flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed" )]
        InstrumentActivityRequestResult StartToolStepMethodRun(System.Guid requestId,
                                                               string mdlMethod, 
                                                               System.Collections.Generic.List<IRackTray> rackTrays,
                                                               string toolDisplayName,
                                                               string runName,
                                                               string runDescription, 
                                                               bool saveRun,
                                                               System.Guid folderId,
                                                               Solrato.Platform20.DAL.Entity.Models.MethodTemplate method,
                                                               System.Guid runId,
                                                               IStartMethodActivityProcessor processor,
                                                               IMethodRunCallback callback,
                                                               bool doNotCheckRunOptions,
                                                               bool keepStandbyRunning,
                                                               bool allowStartWithoutChip,
                                                               IRuntimePredictor runtimePredictor);
        
        IInstrumentNotifications InstrumentNotifications { get; }
        void ConfirmNotification(System.Guid notificationId, Defines.NotificationConfirmationId confirmationId);

        /// <summary>
        /// One acknowledgement for each way a multi-step activity can end (removal, abort, failure,
        /// completion), each taking that activity's request id.
        /// </summary>
        InstrumentActivityRequestResult MultiStepActivityRemovalHandlingIsDone(System.Guid requestId);
        InstrumentActivityRequestResult MultiStepActivityAbortHandlingIsDone(System.Guid requestId);
        InstrumentActivityRequestResult MultiStepActivityFailureHandlingIsDone(System.Guid requestId);
        InstrumentActivityRequestResult MultiStepActivityCompletionHandlingIsDone(System.Guid requestId);

        /// <summary>
        /// CheckConnect answers with a bool for an address string, while Connect and Disconnect
        /// return nothing.
        /// </summary>
        bool CheckConnect(string address);
        void Connect(string address);
        void Disconnect();

        void ReloadConfiguration();

        void ClearInstrumentBootErrors();

        /// <summary>
        /// Method to be used to save the method.
        /// </summary>
        /// <param name="method">the method to save</param>
        /// <param name="controlService">only needed to show the method name in pop-up, will be ignored if save was performed</param>
        bool SaveMethod(Solrato.Platform20.DAL.Entity.Models.MethodTemplate method, Solrato.Platform20.DAL.Data.Service.IControlService controlService);
        /// <summary>
        /// Returns an IControlService, the same type that SaveMethod and OpenMethodTemplate accept
        /// as their controlService argument.
        /// </summary>
        Solrato.Platform20.DAL.Data.Service.IControlService SaveAsMethod(Solrato.Platform20.DAL.Entity.Models.MethodTemplate method);
        DialogResponse ShowSaveMethodMessage();

        /// <summary>
        /// The target temperature arrives as a string with a readyToSendToInstrument flag, while
        /// the CompleteSet...WithUserInput calls take the value as an int against a request id.
        /// </summary>
        InstrumentActivityRequestResult AddSetTrayTemperatureToQueue(bool readyToSendToInstrument, string targetTemperature);
        InstrumentActivityRequestResult AddSetAnalysisTemperatureToQueue(bool readyToSendToInstrument, string targetTemperature);
        InstrumentActivityRequestResult AddImmobilizationCheckpointToQueue();
        
        InstrumentActivityRequestResult CompleteSetTrayTemperatureWithUserInput(System.Guid methodRequestId, int trayTemperature); 
        InstrumentActivityRequestResult CompleteSetAnalysisTemperatureWithUserInput(System.Guid methodRequestId, int analysisTemperature);

        bool ValidateCurrentChipIsOk(bool allowStartWithoutChip);

        InstrumentActivityRequestResult OpenChipHatch();                              
        InstrumentActivityRequestResult AddChipChangeToQueue(string name);

        /// <summary>
        /// chipId is nullable, so a dock can be requested with only the chip type, name and lot
        /// number given.
        /// </summary>
        InstrumentActivityRequestResult StartChipChangeStepDock(System.Guid requestId, string chipType, string chipName, string lotNumber, System.Guid? chipId);
        InstrumentActivityRequestResult StartChipChangeStepUnDock( System.Guid requestId );

        /// <summary>
        /// Tray positioning is tracked per request id: UpdateTrayPositioning pushes a read-only
        /// tray list, and callbacks are added and removed as a pair for the same id.
        /// </summary>
        void UpdateTrayPositioning(System.Guid requestId, System.Collections.Generic.IReadOnlyList<IRackTray> updatedTrayList);
        void AddTrayPositioningUpdateCallback(System.Guid requestId, TrayPositioningUpdatedCallback callback);
        void RemoveTrayPositioningUpdateCallback(System.Guid requestId, TrayPositioningUpdatedCallback callback);

        void ResetInstrumentActivityToUserInputRequiredState(System.Guid requestId);

        InstrumentActivityRequestResult StartStandby(string days);
        InstrumentActivityRequestResult StopStandby();

        InstrumentActivityRequestResult EnableStandby(bool enable);

        Solrato.Platform20.Control.Interfaces.MdlMethodData PreRunMethod(string methodText);

        Solrato.Platform20.Control.Interfaces.MdlMethodData PreRunMethod(string methodText, Solrato.Platform20.Control.Interfaces.MdlPrerunSetup preRunSetup);

        string AdjustMethod(string method);

        /// <summary>
        /// All queue parameters travel in one QueueRunMethodParameters object;
        /// CompleteMethodRunWithUserInput then takes the request id and the trays used in the Mdl
        /// method.
        /// </summary>
        InstrumentActivityRequestResult AddMethodRunToQueue(QueueRunMethodParameters parameters);

        InstrumentActivityRequestResult CompleteMethodRunWithUserInput(System.Guid methodRequestId, System.Collections.Generic.List<IRackTray> traysUsedInMdlMethod);

        void LogUsageStart(string activityName);
        void LogUsageReady(string activityName, InstrumentActivityState state);
        void LogUsageFailed(string activityName, string errorCode);
        void CompleteImmobilizationCheckpointWithUserInput(System.Guid methodRequestId,InstrumentActivityParametersImmobilizationCheckpoint parameters);

        Solrato.Platform20.DAL.Data.Service.RunContext OpenRun(System.Guid runId);
        Solrato.Platform20.DAL.Entity.Models.MethodTemplate OpenMethodTemplate(System.Guid methodTemplateId,
            Solrato.Platform20.DAL.Data.Service.IControlService controlService);
        Solrato.Platform20.DAL.Entity.Models.MethodTemplate CreateNewMethodTemplate(Solrato.Platform20.DAL.Entity.Models.MethodTemplate method);

        /// <summary>
        /// ReorderInstrumentActivity moves an item to newIndex, and IndexOfInstrumentActivityInList
        /// returns an item's int position.
        /// </summary>
        InstrumentActivityRequestResult RemoveInstrumentActivityFromList(IInstrumentActivityQueuedRequest listItemToRemove);
        InstrumentActivityRequestResult ReorderInstrumentActivity(IInstrumentActivityQueuedRequest listItemToMove, int newIndex);
        int IndexOfInstrumentActivityInList(IInstrumentActivityQueuedRequest instrumentActivity);

        bool IsMultiStepActivityActiveFeedback { get; set; }
        IRuntimeAndConsumption RuntimeAndConsumption { get; }

        IInstrumentActivityQueuedRequest GetInstrumentActivity(System.Guid requestId);
        InstrumentActivityQueuedRequestMultiStep GetInstrumentActivityMultiStep(System.Guid requestId);

        void UpdateAllQueuedRunTimes();

        void UpdateTrayPositionUsedFromTool(System.Guid requestId, int trayPosition);

        BufferPosition GetDefaultBufferPositionForActivity(System.Guid requestId);

        bool IsAbortEnabled { get; }

        /// <summary>
        /// Abort here takes a wash flag and returns an InstrumentActivityRequestResult, whereas
        /// IInstrument.Abort returns nothing.
        /// </summary>
        bool CheckAbort();
        InstrumentActivityRequestResult Abort(bool wash);

        void SetAllPendingActivitiesToStateUserInteractionRequired();

        InstrumentActivityRequestResult TurnSampleCompartmentLightOn();
        InstrumentActivityRequestResult TurnSampleCompartmentLightOff();

        bool SampleCompartmentLightOn { get; }

        InstrumentActivityRequestResult OpenHotelDoor();
        InstrumentActivityRequestResult LockHotelDoor();
        InstrumentActivityRequestResult UnlockHotelDoor();

        bool HotelDoorOpen { get; }
        bool HotelDoorLocked { get; }
        
        LoadedAutosamplerTray LoadedTray { get; }
        IHotel Hotel { get; }

        /// <summary>
        /// Returns the tray positions in use, leaving out those of excludingRequestId.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<int> FindUsedTrayPositions(System.Guid excludingRequestId);

        bool PumpsClamped { get; }
        void RefreshCurrentChipWithChipHandler(System.Guid chipId);
    }
}
