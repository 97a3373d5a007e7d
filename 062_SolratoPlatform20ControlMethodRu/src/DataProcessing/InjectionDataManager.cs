namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using Solrato.Platform20.Common;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
    using Solrato.Platform20.Control.MethodRun.EventArgs;
    using Solrato.Platform20.Control.MethodRun.Exceptions;
    using Solrato.Platform20.Control.MethodRun.Metadata;

    /// <summary>
    /// This class is responsible for providing injection data and handling injection metadata.
    /// </summary>
    internal class InjectionDataManager
    {
        /// <summary>
        /// Shared by all instances so each manager gets its own trace id; the first instance gets 2
        /// because the increment happens before the value is read.
        /// </summary>
        private static int _traceIdSource = 1;

        /// <summary>
        /// The current id of this trace
        /// </summary>
        private readonly int _traceId;

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        private ILogger _logger;

        /// <summary>
        /// Whether injection time correction is enabled.
        /// </summary>
        private bool _enableTimeCorrection;

        /// <summary>
        /// Pending inject meta data
        /// </summary>
        private List<TaggedMetadata> _pendingInjectMetaDataList = new List<TaggedMetadata>();

        /// <summary>
        /// The sensorgram client event dispatcher
        /// </summary>
        private readonly IClientEventDispatcher _eventDispatcher;

        /// <summary>
        /// The input rack manager
        /// </summary>
        private readonly RackManager _rackManager;

        /// <summary>
        /// Zero-based needle index for the current channel.
        /// </summary>
        private readonly int _useNeedleIndex;

        /// <summary>
        /// The injection data for this command
        /// </summary>
        private InjectionData _currentInjectionData;

        /// <summary>
        /// List of the current position data
        /// </summary>
        private readonly RackPositionsData _rackPositionsData;

        /// <summary>
        /// The client data slot for this curve
        /// </summary>
        private readonly ClientDataSlot _clientCurveDataSlot;

        /// <summary>
        /// Gets the number of inject meta data read but not consumed
        /// </summary>
        public int InjectionMetaDataCount => _pendingInjectMetaDataList.Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionDataManager"/> class.
        /// </summary>
        /// <param name="enableTimeCorrection">If enabled, the start/stop events are extended to include the last sample point. Otherwise the events are dispatched at the same time as the first/last sample.</param>
        /// <param name="clientEventDispatcher">The event dispatcher to use.</param>
        /// <param name="rackManager">The rack manager</param>
        /// <param name="clientCurveDataSlot">The client data slot for this curve</param>
        /// <param name="injectionMetaData">The meta data for this or notified injection.</param>
        /// <param name="positionData">The source rack position data</param>
        /// <param name="useNeedleIndex">Zero-based needle index for the current channel.</param>
        public InjectionDataManager(bool enableTimeCorrection, IClientEventDispatcher clientEventDispatcher, RackManager rackManager,
            ClientDataSlot clientCurveDataSlot, IEnumerable<TaggedMetadata> injectionMetaData, RackPositionsData positionData, int useNeedleIndex)
        {
            _logger = LogManager.Instance.GetLogger(GetType());

            _enableTimeCorrection = enableTimeCorrection;
            // Interlocked keeps ids unique when managers are created on different threads at the
            // same time.
            _traceId = Interlocked.Increment(ref _traceIdSource);
            _eventDispatcher = clientEventDispatcher;
            _rackManager = rackManager;
            _clientCurveDataSlot = clientCurveDataSlot;
            _rackPositionsData = positionData;

            // Each item is cloned because the InjectIndex of pending metadata is decremented
            // later, and the caller's objects must not change with it.
            foreach (TaggedMetadata item in injectionMetaData)
            {
                _pendingInjectMetaDataList.Add(item.Clone());
            }

            _useNeedleIndex = useNeedleIndex;
        }

        /// <summary>
        /// Add a meta data to apply to the coming injection info
        /// </summary>
        /// <param name="metadata">The meta data received</param>
        public void AddPendingMetaData(TaggedMetadata metadata)
        {
            // Cloned for the same reason as in the constructor: the countdown on InjectIndex must
            // not touch the caller's instance.
            _pendingInjectMetaDataList.Add(metadata.Clone());
        }

        /// <summary>
        /// This method is used to get the rack position for this channel from position coming from the cycle event.
        /// </summary>
        /// <remarks>
        /// <para>The method will replace the position of needle 1 with the position of the needle for the current channel.</para>
        /// <para>The method will also consider values different from rack positions such as running buffers.</para>
        /// </remarks>
        /// <param name="needle1Position">For needle 1, the compiled rack position from cycle event</param>
        /// <returns>The inject position - available even when something unexpected happens</returns>
        internal string GetChannelSpecificPosition(string needle1Position)
        {
            string result = needle1Position;

            // With a single needle there is nothing to remap, so the cycle event position is used
            // as given, only in upper case.
            if (_rackManager.Needle.NumberOfNeedles <= 1)
            {
                return result.ToUpperInvariant();
            }

            // Running buffer positions are shared by all needles and are not rack vials, so they
            // are not remapped.
            if (RackManager.IsRunningBufferPosition(needle1Position))
            {
                return needle1Position.ToUpperInvariant();
            }

            int trayIndex = 0;
            string trayPrefix = "";

            if (_rackManager.UseHotel)
            {
                // In hotel mode a position carries a tray prefix. The prefix is kept for the
                // result and the one-based tray number is turned into a zero-based index, so "T2"
                // gives prefix "T2" and trayIndex 1.
                if (PosArgumentDefinition.TryParseTrayPosition(needle1Position, out trayIndex, out string newPos))
                {
                    trayPrefix = string.Format(CultureInfo.InvariantCulture, "T{0}", trayIndex);
                    trayIndex--;
                    needle1Position = newPos;
                }
                else if (!_rackManager.IsReagentStationPosition(needle1Position, false))
                {
                    _eventDispatcher.FireUnhandledException(new RuntimeException(string.Format(CultureInfo.InvariantCulture, "Missing tray information in rack position '{0}' from cycle event", needle1Position)));
                    return "NA";
                }
            }

            // This resolves which vial each needle reaches when needle 1 is at this position. The
            // array is indexed by zero-based needle.
            if (!_rackManager.TryGetVialsAffectedByNeedles(trayIndex, needle1Position, out Vial[] needlesVials))
            {
                // The message uses the untrimmed original position, not the one with the tray
                // prefix removed.
                _eventDispatcher.FireUnhandledException(new RuntimeException(string.Format(CultureInfo.InvariantCulture, "Rack position '{0}' or tray index '{1}' received with event is not valid or does not work with the current needle configuration", result, trayIndex)));
                return "NA";
            }

            // A needle index outside the vial array is reported instead of throwing, so the caller
            // always gets a position string, "NA" on failure.
            if (_useNeedleIndex >= 0 && _useNeedleIndex < needlesVials.Length)
            {
                // The tray prefix is put back so the result has the same form as the input, for
                // example "T2" plus the vial name.
                result = trayPrefix + needlesVials[_useNeedleIndex].NameInRack;
            }
            else
            {
                _eventDispatcher.FireUnhandledException(new RuntimeException(string.Format(CultureInfo.InvariantCulture, "Invalid needle index: {0}", _useNeedleIndex)));
                return "NA";
            }

            return result;
        }

        /// <summary>
        /// Replaces the list of positions to only keep the ones related to special injections such as Transfer
        /// </summary>
        /// <param name="cycleEvent">Reference to cycle event</param>
        /// <param name="positions">Reference to list of inject positions</param>
        private void FilterPositionsRelatedToSpecialInjections(CycleEvent cycleEvent, ref string[] positions)
        {
            // The compare ignores case. For a transfer injection only the first position is kept
            // and the rest are dropped.
            if (cycleEvent.InjectType.Equals("IaE_Transfer", System.StringComparison.OrdinalIgnoreCase))
            {
                // For this inject type only the first position is of interest
                positions = new string[] { positions[0] };
            }
        }

        /// <summary>
        /// Updates injection data that depends on the position.
        /// </summary>
        /// <param name="cycleEvent">The current cycle event</param>
        private void UpdatePositionRelatedInjectMetaData(CycleEvent cycleEvent)
        {
            string[] positions = cycleEvent.GetRackPositionList();
            // With no positions the Position, range data and PlateId of the current injection stay
            // unchanged.
            if (positions.Length == 0)
            {
                return;
            }

            FilterPositionsRelatedToSpecialInjections(cycleEvent, ref positions);

            StringBuilder injectPosSb = new StringBuilder();

            bool first = true;

            // Positions are joined with commas in event order. "NA" entries are kept in the
            // string, so a failed mapping stays visible to the client.
            foreach (string basePosition in positions)
            {
                string positionForChannel = GetChannelSpecificPosition(basePosition);

                if (injectPosSb.Length > 0)
                {
                    injectPosSb.Append(",");
                }

                injectPosSb.Append(positionForChannel);

                // The first matching position replaces the range data. Later positions only add
                // items that are not already present, so the first position wins on conflicts.
                if (_rackPositionsData.TryGetPosition(positionForChannel, out RackPositionData positionData))
                {
                    if (first)
                    {
                        _currentInjectionData.AddOrReplaceRange(positionData);
                        first = false;
                    }
                    else
                    {
                        _currentInjectionData.AddNewItemsFromRange(positionData);
                    }
                }
            }

            _currentInjectionData.Position = injectPosSb.ToString();

            // Make sure that positions are in upper case to match positions uploaded with upload format 1
            // Note that position ranges also must be in upper case, otherwise sample distribution will not match positions correctly
            _currentInjectionData.Position = _currentInjectionData.Position.ToUpper(CultureInfo.InvariantCulture);

            // The plate id is looked up from the needle 1 position, before any channel remapping,
            // and only overwrites when a user-defined id exists.
            string plateId = _rackManager.GetUserDefinedRackId(positions[0]);
            if (plateId != null)
            {
                _currentInjectionData.PlateId = plateId;
            }
        }

        /// <summary>
        /// Handles the inject start cycle event.
        /// </summary>
        /// <remarks>If the cycle event is intended for me, it will update the internal needle specific injection data object with a corrected start time.
        /// The client will be notified of this correction later when the corrected first sample has been received.
        /// </remarks>
        /// <param name="cycleEvent">The inject start cycle event.</param>
        /// <param name="correctedEventTime">Corrected event time</param>
        /// <param name="flowRate">Flow measured at the inject start</param>
        /// <param name="isEventIntendedForMe">Indicates whether this event was intended for this channel or not.</param>
        /// <returns>If <paramref name="isEventIntendedForMe"/> is <c>true</c>, the injection data that was created. Otherwise, <c>null</c>.</returns>
        public InjectionData HandleInjectStartCycleEvent(CycleEvent cycleEvent, float correctedEventTime, float flowRate, bool isEventIntendedForMe)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, "->[{0}]HandleInjectStartCycleEvent(\"{1}\", {2}, {3}", _traceId, cycleEvent, correctedEventTime, isEventIntendedForMe));
            }

            // Add/decrement pending inject meta data first
            List<TaggedMetadata> pendingInjectionMetaData = new List<TaggedMetadata>();
            MetadataCollection metadataForInjectionData = new MetadataCollection();
            // Every instance counts down its pending metadata on every inject start, even when the
            // event is for another channel, so all channels stay in step. Metadata at index 1
            // belongs to this injection and takes the event's injection index. Metadata at index 2
            // will apply to the next one.
            foreach (TaggedMetadata injectionMetadata in _pendingInjectMetaDataList)
            {
                if (injectionMetadata.InjectIndex == 1)
                {
                    injectionMetadata.InjectIndex = cycleEvent.InjectionIndex;
                    metadataForInjectionData.AddOrReplace(injectionMetadata);
                }
                else
                {
                    injectionMetadata.InjectIndex--;
                    pendingInjectionMetaData.Add(injectionMetadata);
                }
            }

            // The list is replaced, not edited in place, because it is being enumerated above.
            _pendingInjectMetaDataList = pendingInjectionMetaData;

            // The countdown must run before this return. Moving the return earlier would leave
            // other channels' metadata out of step.
            if (!isEventIntendedForMe)
            {
                return null;
            }

            MethodRunInjectType injectType = MethodRunInjectType.None;
            string injectionTypeFromCycleEvent;
            if (cycleEvent.TryGetTaggedParameter('i', out injectionTypeFromCycleEvent))
            {
                injectType = InjectionData.ConvertStringToMethodRunInjectType(injectionTypeFromCycleEvent);
            }

            // An injection still open when a new start arrives is finalized at the new start time,
            // so the client always gets a ready event for it.
            if (_currentInjectionData != null)
            {
                FinalizeInformClientAndClearCorrespondingFields(_currentInjectionData, correctedEventTime);
            }

            // Create a new injection data
            _currentInjectionData = new InjectionData(_enableTimeCorrection, flowRate, correctedEventTime, cycleEvent.InjectionIndex, injectType);

            if (_logger.IsInfoEnabled)
            {
                _logger.Info(string.Format(CultureInfo.InvariantCulture, "Create> {0}", _currentInjectionData));
            }

            // Metadata is applied before the position data, so range data from the rack positions
            // can override matching metadata entries.
            _currentInjectionData.AddOrReplaceRange(metadataForInjectionData);

            UpdatePositionRelatedInjectMetaData(cycleEvent);

            return _currentInjectionData;
        }

        /// <summary>
        /// Handles the injection start correction. Will update injection data stored and inform the client about the updated value.
        /// </summary>
        /// <param name="injectionData">The injection data which injection start should be corrected.</param>
        /// <param name="uncorrectedTime">Uncorrected time.</param>
        /// <param name="correctedTime">Corrected time.</param>
        internal void HandleInjectionStartCorrection(InjectionData injectionData, float uncorrectedTime, float correctedTime)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, "->[{0}]HandleInjectionStartCorrection({1}, {2})", _traceId, uncorrectedTime, correctedTime));
            }

            // Correct the injection start
            injectionData.CorrectStartTime(uncorrectedTime, correctedTime);

            if (_logger.IsInfoEnabled)
            {
                _logger.Info(string.Format(CultureInfo.InvariantCulture, "Start InformClient> {0}", injectionData));
            }

            // Have IClientEventDispatcher dispatch a CurveInjectionStartedEventArgs
            _eventDispatcher.FireOrCacheEventFromCycle(new CurveInjectionStartedEventArgs(_clientCurveDataSlot, injectionData));
        }

        /// <summary>
        /// Handles the injection start correction. Will update injection data stored and inform the client about the updated value.
        /// </summary>
        /// <param name="uncorrectedTime">Uncorrected time.</param>
        /// <param name="correctedTime">Corrected time.</param>
        internal void HandleInjectionStartCorrection(float uncorrectedTime, float correctedTime)
        {
            // This throws if no injection is current, for example after dissociation ready has
            // cleared it.
            HandleInjectionStartCorrection(_currentInjectionData, uncorrectedTime, correctedTime);
        }

        /// <summary>
        /// Handles the inject end cycle event.
        /// </summary>
        /// <param name="cycleEvent">The cycle event.</param>
        /// <param name="errorMessage">If an error occured, contains a error message; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if cycle event was accepted; otherwise <c>false</c>.</returns>
        internal bool HandleInjectEndCycleEvent(CycleEvent cycleEvent, out string errorMessage)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, "->[{0}]HandleInjectEndCycleEvent(\"{1}\")", _traceId, cycleEvent));
            }

            if (_currentInjectionData == null)
            {
                errorMessage = "Received inject end without inject start cycle event";
                return false;
            }

            // Positions are re-read at inject end because the end event may carry position tags
            // the start event did not.
            UpdatePositionRelatedInjectMetaData(cycleEvent);

            _currentInjectionData.UncorrectedStopTime = cycleEvent.Time;

            // The stop event is sent here. The ready event follows only after dissociation ready
            // or a later finalize.
            SendInjectionStopTimeToClient(_currentInjectionData);

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Sends inject stop time to the client.
        /// </summary>
        /// <param name="injectionData">The injection data.</param>
        private void SendInjectionStopTimeToClient(InjectionData injectionData)
        {
            _eventDispatcher.FireOrCacheEventFromCycle(new CurveInjectionDataAddedEventArgs(_clientCurveDataSlot, injectionData));

            if (_logger.IsInfoEnabled)
            {
                _logger.Info(string.Format(CultureInfo.InvariantCulture, "Stop InformClient> {0}", injectionData));
            }

            // Check if we needed to inform the client about the 'DissociationEndTime' before the 'StopTime'
            if (injectionData.DissociationEndTime.HasValue)
            {
                FinalizeInformClientAndClearCorrespondingFields(injectionData, injectionData.StopTime.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Handles the dissociation ready cycle event.
        /// </summary>
        /// <param name="cycleEvent">The cycle event.</param>
        /// <param name="errorMessage">If an error occured, contains a error message; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if cycle event was accepted; otherwise <c>false</c>.</returns>
        internal bool HandleDissociationReadyCycleEvent(CycleEvent cycleEvent, out string errorMessage)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, "->[{0}]HandleDissociationReadyCycleEvent(\"{1}\")", _traceId, cycleEvent));
            }

            if (_currentInjectionData == null)
            {
                errorMessage = "Received dissociation ready without inject start cycle event";
                return false;
            }

            // Dissociation ready is only accepted after an inject stop. Otherwise the injection
            // stays open and an error is returned.
            if (!_currentInjectionData.IsInjectStopTimeDefined())
            {
                errorMessage = "Received dissociation ready without inject stop cycle event";
                return false;
            }

            _currentInjectionData.DissociationEndTime = cycleEvent.Time;

            // Finalizing also clears _currentInjectionData, because the instance passed in is the
            // current one.
            FinalizeInformClientAndClearCorrespondingFields(_currentInjectionData, cycleEvent.Time);

            // No longer needed
            _currentInjectionData = null;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Handles the pause resume stopped cycle event.
        /// </summary>
        /// <param name="cycleEvent">The cycle event.</param>
        internal void HandlePauseResumeStoppedCycleEvent(CycleEvent cycleEvent)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, "->[{0}]HandlePauseResumeStoppedCycleEvent(\"{1}\")", _traceId, cycleEvent));
            }

            if (_currentInjectionData != null)
            {
                _currentInjectionData.IsPausedResumedOrStopped = true;
            }
        }

        /// <summary>
        /// Adds a warning to current injection.
        /// </summary>
        /// <param name="warning">The warning.</param>
        internal void AddWarning(MethodRunWarnings warning)
        {
            // Warnings are combined as flags and are ignored once the injection is finished or
            // when none is open.
            if (_currentInjectionData != null && !_currentInjectionData.IsFinished)
            {
                _currentInjectionData.Warnings |= warning;
            }
        }

        /// <summary>
        /// Finalizes the injection data and inform the client. This method also clears corresponding internal fields.
        /// </summary>
        /// <param name="injectionData">The injection data.</param>
        /// <param name="endTime">The time when the injection ended. If this is a valid value the injection is finalized.</param>
        private void FinalizeInformClientAndClearCorrespondingFields(InjectionData injectionData, float endTime)
        {
            // The order is finalize first, then notify the client, then clear the field. The event
            // must carry the finalized data.
            injectionData.Finalize(endTime);
            _eventDispatcher.FireOrCacheEventFromCycle(new CurveInjectionReadyEventArgs(_clientCurveDataSlot, injectionData));
            if (injectionData == _currentInjectionData)
            {
                _currentInjectionData = null;
            }
        }

        /// <summary>
        /// Finishes pending injection data, if there is any. This method makes sure that injection data is always sent even if there aren't any corresponding
        /// sample points.
        /// </summary>
        /// <param name="endTime">The end time.</param>
        public void FinishPendingInjectionData(float endTime)
        {
            // This ensures a ready event is sent at run end even if no sample points ever arrived
            // for this injection.
            if (_currentInjectionData != null && !_currentInjectionData.IsFinished)
            {
                FinalizeInformClientAndClearCorrespondingFields(_currentInjectionData, endTime);
                _currentInjectionData = null;
            }
        }
    }
}
