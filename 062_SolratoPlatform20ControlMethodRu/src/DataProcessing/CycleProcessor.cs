/*
 * Collects the instrument data for one cycle of a method run: AddCurveData routes each text packet
 * by its prefix to begin a curve, begin a reference-subtracted curve, resolve timeline reference
 * points, or feed an existing CurveProcessor. Report points, cycle events, curve metadata and
 * injection metadata gathered during the cycle are kept in lists, so curves created later can
 * still pick them up through the Get methods. The _curves dictionary also serves as the lock
 * object for all of these collections. Finish sets the terminating flag, after which incoming
 * packets are dropped, and finishes the other curves before the reference curves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.SignalProcessing;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    /// <summary>
    /// Keeps track of all data from a method run within a cycle. It initiates and finishes all curves comming from
    /// instrument within a cycle.
    /// </summary>
    class CycleProcessor: ICycleProcessor
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Raw sensorgram curves take the id of their source curve plus this offset, so source
        /// curve 3 becomes 1003.
        /// </summary>
        private const int RawSensorgramCurveIdOffset = 1000;
        /// <summary>
        /// Event-aligned raw sensorgram curves use this offset instead, so source curve 3 becomes
        /// 2003 and both companions can sit in _curves side by side.
        /// </summary>
        private const int EventAlignedRawSensorgramCurveIdOffset = 2000;
        /// <summary>
        /// Set by Finish; once it is true, AddCurveData ignores every further packet.
        /// </summary>
        bool _isTerminating;

        // ---------------------------------------------------------------------
        public CycleProcessor(MethodDataProcessor theDataProcessor, MdlMethod mdlMethod, RunContext context, int cycleNumber)
        {
            _logger = LogManager.GetLogger<CycleProcessor>(this);

            DataProcessor = theDataProcessor;

            MdlMethod = mdlMethod;
            Context = context;
            // Starts at zero; nothing in this class changes it afterwards.
            NumberOfInjections = 0;
            CycleNumber = cycleNumber;
        }
        // ---------------------------------------------------------------------
        public void AddCurveData(string data)
        {
            // Packets that arrive after Finish has started are dropped, so late data never reaches
            // curves that are being finished.
            if (_isTerminating)
                return;

            // Splits only at the first separator, so the payload in the second part may itself
            // contain more separators; a packet with no separator at all is rejected.
            string[] dataParts = data.Split(Common.SemicolonArray, 2);
            if (dataParts.Length != 2)
            {
                throw new BadInstrumentDataException($"Invalid curve data format: {data}");
            }

            // Prefix B begins a new curve: for "B5;<begin data>" the curve id 5 is parsed from the
            // text after the B.
            if (dataParts[0].StartsWith("B", StringComparison.OrdinalIgnoreCase))
            {
                CreateNewCurve(data, dataParts[0].Substring(1), dataParts[1]);
            }
            else if (dataParts[0].StartsWith("R", StringComparison.OrdinalIgnoreCase))
            {
                // Prefix R carries the source curve id after the R and the subtract curve id as
                // payload, so "R2;4" builds curve 2 with curve 4 subtracted.
                CreateNewReferenceCurve(data, dataParts[0].Substring(1), dataParts[1]);
            }
            else if (dataParts[0].StartsWith("TLRef", StringComparison.OrdinalIgnoreCase))
            {
                // TLRef packets carry "<milliseconds>:<reference id>" and resolve the waiting
                // report points.
                HandleNewTimelineReferencePoint(dataParts[1]);
            }
            else
            {
                // Expecting data packet for existing curve
                int curveId = Int16.Parse(dataParts[0], NumberFormatInfo.InvariantInfo);

                // Any other prefix must be the numeric id of a curve that has already begun; a
                // non-numeric id throws from Int16.Parse, and an unknown id throws
                // KeyNotFoundException from the dictionary indexer.
                CurveProcessor curveProcessor = _curves[curveId];
                curveProcessor.AddCurveData(dataParts[1]);
            }
        }
        // ---------------------------------------------------------------------
        private void CreateNewCurve(string data, string curveIdString, string beginPacketData)
        {
            // The new curve is identified by being in the collection via a dictionary instead of by its state. This is because
            // even if the begin packet state information is still available for the curve the server can at any time enter termination state
            // here or in the run manager. This will invalidate the curve (bad data and so on).

            int curveId = Int16.Parse(curveIdString, NumberFormatInfo.InvariantInfo);
            // Holds the shared lock so that curve creation cannot interleave with the distribution
            // of injection data, report points or events over _curves.
            lock (_curves)
            {
                if (!_curves.TryGetValue(curveId, out CurveProcessor curveProcessor))
                {
                    // The begin packet is parsed only for a new id; a second begin packet for the
                    // same id throws in the else branch instead.
                    var beginPacket = new CurveBeginPacket(beginPacketData);
                    curveProcessor = new CurveProcessor(curveId, DataProcessor.RunManager, this);
                    // Initialize is given the live list of pending curve metadata collected for
                    // this cycle.
                    curveProcessor.Initialize(beginPacket, _pendingCurveMetaDataList);
                    _curves.Add(curveId, curveProcessor);
                    // Only sensorgram curves get raw sensorgram companions, and each of the two
                    // calls below adds its companion only when its settings are enabled.
                    if (curveProcessor.IsSensorgram)
                    {
                        CreatePendingRawSensorgrams(curveProcessor, beginPacketData, Context.RawSensorgram, false);
                        CreatePendingRawSensorgrams(curveProcessor, beginPacketData, Context.RawSensorgramWithAlignment, true);
                    }
                }
                else
                {
                    throw new BadInstrumentDataException($"Curve begin packet already received for this curve: {data}");
                }
            }
        }

        // ---------------------------------------------------------------------
        private void CreateNewReferenceCurve(string data, string sourceCurveIdString, string subtractCurveIdString)
        {
            // The new curve is identified by being in the collection via a dictionary instead of by its state. This is because
            // even if the begin packet state information is still available for the curve the server can at any time enter termination state
            // here or in the run manager. This will invalidate the curve (bad data and so on).

            var sourceCurveId = int.Parse(sourceCurveIdString, NumberFormatInfo.InvariantInfo);
            var subtractCurveId = int.Parse(subtractCurveIdString, NumberFormatInfo.InvariantInfo);

            lock (_curves)
            {
                // Both curves must have begun before the reference packet arrives; because
                // reference curves are stored in _curves too, either id may name an earlier
                // reference curve.
                if (!_curves.TryGetValue(sourceCurveId, out CurveProcessor sourceCurveProcessor))
                {
                    throw new BadInstrumentDataException("Invalid reference subtracted source curve id in this packet: " + data);
                }

                if (!_curves.TryGetValue(subtractCurveId, out CurveProcessor subtractCurveProcessor))
                {
                    throw new BadInstrumentDataException("Invalid reference subtracted subtract with curve id in this packet: " + data);
                }

                Curve sourceCurve = sourceCurveProcessor.Curve;
                Curve subtractCurve = subtractCurveProcessor.Curve;

                // Reference curve ids are allocated upward from 10000, one for each R packet in
                // this cycle, so the first gets 10000 and the second 10001.
                int newCurveId = _referenceCurveIdSource++;

                var referenceSubtractedCurve = new ReferenceSubtractedCurve(sourceCurve, subtractCurve)
                {
                    CurveId = newCurveId
                };

                // The reference processor receives the pending curve metadata list through its
                // constructor rather than through Initialize.
                var refCurveProcessor = new ReferenceCurveProcessor(newCurveId, DataProcessor.RunManager,
                    this, referenceSubtractedCurve,
                    _pendingCurveMetaDataList);

                _curves.Add(newCurveId, refCurveProcessor);
            }
        }
        // ---------------------------------------------------------------------
        private void CreatePendingRawSensorgrams(CurveProcessor sourceCurve, string beginPacketData, RawSensorgramSettings settings, bool isEventAligned)
        {
            if (!settings.Enabled)
            {
                return;
            }

            // For source curve 7 the companion id is 1007, or 2007 when the companion is event
            // aligned.
            int newCurveId = isEventAligned ? EventAlignedRawSensorgramCurveIdOffset : RawSensorgramCurveIdOffset;
            newCurveId += sourceCurve.CurveId;

            // The companion's begin packet is derived from the source curve's begin packet text
            // and from the settings.
            var newBeginPacketData = RawSensorgramCurveProcessor.CreateBeginPacketDataFromSourceCurve(beginPacketData, settings, isEventAligned);
            var beginPacket = new CurveBeginPacket(newBeginPacketData);
            var curveProcessor = new RawSensorgramCurveProcessor(newCurveId, DataProcessor.RunManager, this);
            curveProcessor.Initialize(beginPacket, _pendingCurveMetaDataList);
            _curves.Add(newCurveId, curveProcessor);

            // Hooks the companion onto its source curve only after the companion is initialized
            // and stored in _curves.
            curveProcessor.InstallRawDataInterceptor(sourceCurve, isEventAligned);
        }

        /// <summary>
        /// Handles a line of the form "INJECTIONDATA &lt;index&gt;"; any other line returns false
        /// without changing any state.
        /// </summary>
        internal bool TryAddAProgControlData(string data)
        {
            if (data.StartsWith("INJECTIONDATA", StringComparison.OrdinalIgnoreCase))
            {
                // Exactly two parts are required, so a missing index or extra whitespace-separated
                // fields are rejected.
                string[] dataParts = data.Split(Common.WhiteSpaceArray);
                if (dataParts.Length != 2)
                {
                    throw new BadInstrumentDataException($"Invalid injection data format: {data}");
                }


                if (!int.TryParse(dataParts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int injectionDataIndex))
                {
                    throw new BadInstrumentDataException($"Invalid injection data index: \"{dataParts[1]}\" in: {data}");
                }

                // The index selects an entry registered by AddInjectionDataDuringCompile; with
                // three entries, only 0 to 2 are accepted.
                if (injectionDataIndex < 0 || injectionDataIndex >= _injectionMetaDataList.Count)
                {
                    throw new BadInstrumentDataException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid injection data index: {0}, max items: {1}",
                            injectionDataIndex, _injectionMetaDataList.Count));
                }

                lock (_curves)
                {
                    TaggedMetadata injectionMetaData = _injectionMetaDataList[injectionDataIndex];
                    // Kept in the pending list so that curves created later can fetch it through
                    // GetPendingInjectionDataForCurve.
                    _pendingInjectMetaDataList.Add(injectionMetaData);
                    foreach (CurveProcessor curveProcessor in _curves.Values)
                    {
                        if (curveProcessor.IsInjectionDataDependent() && injectionMetaData.IsIntendedForCurve(curveProcessor.Curve))
                        {
                            // Existing curves that depend on injection data and are targeted by
                            // this metadata receive it at once, each one through its own Clone
                            // call.
                            curveProcessor.AddPendingInjectionData(injectionMetaData.Clone());
                        }
                    }
                }

                return true;
            }

            return false;
        }

        // ---------------------------------------------------------------------
        public Ifc Ifc => Context.RunManager.Ifc;

        // ---------------------------------------------------------------------
        public IEnumerable<PendingReportPoint> GetValidReportPointsForCurve(int curveCommandIndex)
        {
            // Deferred query: the filter on curve index and valid time runs when the caller
            // enumerates it, against the list as it stands at that moment.
            return _pendingReportPoints.Where(rpoint => rpoint.CurveIndex == curveCommandIndex && rpoint.IsTimeValid);
        }

        // ---------------------------------------------------------------------
        public IEnumerable<CycleEvent> GetPendingCycleEvents()
        {
            // Returns the live event list, which includes events relayed before the calling curve
            // existed.
            return _cycleEvents;
        }

        // ---------------------------------------------------------------------
        public IEnumerable<TaggedMetadata> GetPendingInjectionDataForCurve(Curve curve)
        {
            // Also a deferred filter over the live pending list.
            return _pendingInjectMetaDataList.Where(m => m.IsIntendedForCurve(curve));
        }

        // ---------------------------------------------------------------------
        public RackPositionsData GetRackPositionsData()
        {
            return MdlMethod.Positions;
        }

        // ---------------------------------------------------------------------
        public List<TaggedMetadata> GetUnfilteredCurveMetaData()
        {
            // Returns the list itself, so callers see entries that are added later.
            return _pendingCurveMetaDataList;
        }

        // ---------------------------------------------------------------------
        public SensorgramFilterForCurve CreateSensorgramFilterForCurve(bool enabled, string traceId)
        {
            return DataProcessor.SensorgramFilterForRun
                .CreateSensorgramFilterForCurve(enabled, traceId);
        }

        // ---------------------------------------------------------------------
        public ISensorgramTimeAlignerForCurve CreateSensorgramTimeAlignerForCurve(bool enabled, ITimeCorrector timeCorrector,
            float xOffsetS, float xDeltaS, string curveNameForLog)
        {
            // Offsets are converted from seconds to milliseconds before they are passed on, and
            // the log label names the cycle, as in "Cycle: 2: Curve: ...".
            return DataProcessor.SensorgramTimeAlignerForRun
                .CreateSensorgramTimeAlignerForCurve(enabled, timeCorrector,
                    Common.SecondsToMillis(xOffsetS), Common.SecondsToMillis(xDeltaS),
                    String.Format(CultureInfo.InvariantCulture, "Cycle: {0}: Curve: {1}", CycleNumber, curveNameForLog));
        }

        // ---------------------------------------------------------------------
        public SensorgramDespikerForCurve CreateSensorgramDesikerForCurve(bool enableDespiking, double deltaX, string traceId)
        {
            return DataProcessor.SensorgramDespikerForRun.CreateSensorgramFilterForCurve(enableDespiking, deltaX, traceId);
        }

        // ---------------------------------------------------------------------
        readonly Dictionary<int, CurveProcessor> _curves = new Dictionary<int, CurveProcessor>();
        /// <summary>
        /// Next id to hand out to a reference-subtracted curve.
        /// </summary>
        int _referenceCurveIdSource = 10000;
        /// <summary>
        /// Nothing in this class removes report points, so each timeline reference packet offers
        /// all of them again to TryResolveTimeReferencePoint.
        /// </summary>
        readonly List<PendingReportPoint> _pendingReportPoints = new List<PendingReportPoint>();
        readonly List<CycleEvent> _cycleEvents = new List<CycleEvent>();
        /// <summary>
        /// Curve metadata that is shared by reference with every curve processor created in this
        /// cycle.
        /// </summary>
        readonly List<TaggedMetadata> _pendingCurveMetaDataList = new List<TaggedMetadata>();
        /// <summary>
        /// Injection metadata registered at compile time, addressed by the index that
        /// AddInjectionDataDuringCompile returns.
        /// </summary>
        readonly List<TaggedMetadata> _injectionMetaDataList = new List<TaggedMetadata>();
        /// <summary>
        /// Injection metadata actually signalled by INJECTIONDATA lines, in arrival order; the same
        /// entry can appear more than once.
        /// </summary>
        readonly List<TaggedMetadata> _pendingInjectMetaDataList = new List<TaggedMetadata>();
        public MethodDataProcessor DataProcessor { get; private set; }
        public MdlMethod MdlMethod { get; private set; }
        public RunContext Context { get; private set; }
        public int CycleNumber { get; private set; }
        // ---------------------------------------------------------------------
        public float CurrentTime
        {
            get
            {
                // Starts at zero, so with no curves, or only curves at negative times, the cycle
                // time reads as 0.
                var greatestCurrentCurveTime = 0f;

                lock (_curves)
                {
                    // Find the curve that has reached the furthest in its processing
                    foreach (var item in _curves.Values)
                    {
                        var currentCurveTime = item.CurrentTime;
                        if (currentCurveTime > greatestCurrentCurveTime)
                        {
                            greatestCurrentCurveTime = currentCurveTime;
                        }
                    }
                }
                return greatestCurrentCurveTime;
            }
        }

        // ---------------------------------------------------------------------
        internal int NumberOfInjections { get; set; }
        // ---------------------------------------------------------------------
        internal double DataCollectionFrequency
        {
            get
            {
                // When sensorgrams are disabled, the frequency is reported as 0.
                if (Context.DisableSensorgrams)
                {
                    return 0;
                }

                double timePerIndication = Context.SensorgramDeltaTimeMs;
                if (DataProcessor.SensorgramFilterForRun.Enabled)
                {
                    // When the run's filter is on, its resample interval replaces the instrument
                    // interval.
                    timePerIndication = DataProcessor.SensorgramFilterForRun.ResampleToDeltaXMilliseconds;
                }

                // Converts a per-sample interval in milliseconds into Hz rounded to three
                // decimals, so 100 ms gives 10 and 30 ms gives 33.333; an interval under 0.1 ms in
                // magnitude yields 0 instead of a division by a near-zero value.
                return Math.Abs(timePerIndication) < 0.1 ? 0 : Math.Round(1000.0/timePerIndication, 3);
            }
        }

        // ---------------------------------------------------------------------
        /// <summary>
        /// Resolves pending report points against a timeline reference point received from the instrument and
        /// hands the resolved report points to the curves they belong to.
        /// </summary>
        /// <param name="referenceParameters"></param>
        private void HandleNewTimelineReferencePoint(string referenceParameters)
        {
            // Splits at the first separator only, so "12500:3" gives the time "12500" and the id
            // "3".
            var paramaters = referenceParameters.Split(Common.ColonArray, 2);
            if (paramaters.Length != 2)
            {
                throw new BadInstrumentDataException($"Invalid timeline reference syntax from instrument: {referenceParameters}");
            }

            if (!Int32.TryParse(paramaters[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int timeLineReferenceTimeMillis))
            {
                throw new BadInstrumentDataException($"Invalid timeline reference time received from instrument: {referenceParameters}");
            }
            // Milliseconds become seconds, so 12500 gives 12.5.
            var timeLineReferenceTime = timeLineReferenceTimeMillis / 1000f;

            if (!Int32.TryParse(paramaters[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int timeLineReferenceId))
            {
                throw new BadInstrumentDataException($"Invalid timeline reference id received from instrument: {referenceParameters}");
            }

            lock (_curves)
            {
                foreach (var reportPoint in _pendingReportPoints)
                {
                    // Only report points that resolve against this id and time are delivered, and
                    // each one goes to every curve whose command index matches the point's curve
                    // index.
                    if (reportPoint.TryResolveTimeReferencePoint(timeLineReferenceId, timeLineReferenceTime))
                    {
                        foreach (CurveProcessor curve in _curves.Values)
                        {
                            if (curve.CurveCommandIndex == reportPoint.CurveIndex)
                            {
                                curve.AddReportPoint(reportPoint);
                            }
                        }
                    }
                }
            }
        }

        // ---------------------------------------------------------------------
        internal void Finish()
        {
            // Set before the curves are collected, so packets arriving during finishing are
            // dropped by AddCurveData.
            _isTerminating = true;

            var referenceCurves = new List<CurveProcessor>();
            var otherCurves = new List<CurveProcessor>();
            // The curves are sorted into two lists under the lock, and FinishWork then runs
            // outside it.
            lock (_curves)
            {
                foreach (CurveProcessor curve in _curves.Values)
                {
                    if (curve.IsReferenceCurve)
                    {
                        referenceCurves.Add(curve);
                    }
                    else
                    {
                        otherCurves.Add(curve);
                    }
                }
            }

            foreach (var curve in otherCurves)
            {
                curve.FinishWork();
            }

            // Must be completed reference curves, after all curves are completed, to ensure samples needed for reference can be produced.
            foreach (var curve in referenceCurves)
            {
                curve.FinishWork();
            }
        }

        // ---------------------------------------------------------------------
        internal void AddPendingReportPoint(PendingReportPoint pendingReportPoint)
        {
            lock (_curves)
            {
                _pendingReportPoints.Add(pendingReportPoint);
                // The message is only formatted when info logging is enabled.
                if (_logger.IsInfoEnabled)
                {
                    _logger.Info(string.Format(CultureInfo.InvariantCulture, "Added to cycle RefCnt: [{0}], Curve: N/A, RPoint: {1} Remaining: N/A",
                        pendingReportPoint.PendingRPointCounter, pendingReportPoint.Id));
                }
            }
        }

        // ---------------------------------------------------------------------
        internal void AddPendingCurveMetaData(TaggedMetadata pendingMetadata)
        {
            lock (_curves)
            {
                _pendingCurveMetaDataList.Add(pendingMetadata);
            }
        }

        // ---------------------------------------------------------------------
        internal int AddInjectionDataDuringCompile(TaggedMetadata taggedMetadata)
        {
            lock (_curves)
            {
                _injectionMetaDataList.Add(taggedMetadata);
                // Returns the new entry's index, 0 for the first one, which INJECTIONDATA lines
                // later use to select it.
                return _injectionMetaDataList.Count - 1;
            }
        }

        // ---------------------------------------------------------------------
        /// <summary>
        /// Will add the cycle event to all currently available curves, and make the cycle event available to all
        /// curves that no not exist yet.
        /// </summary>
        internal void RelayEventToCurves(CycleEvent cycleEvent)
        {
            lock (_curves)
            {
                _cycleEvents.Add(cycleEvent);
                foreach (CurveProcessor curve in _curves.Values)
                {
                    // Reference curves receive the event before all the other curves do.
                    if (curve.IsReferenceCurve)
                    {
                        curve.AddCycleEvent(cycleEvent);
                    }
                }
                foreach (CurveProcessor curve in _curves.Values)
                {
                    if (!curve.IsReferenceCurve)
                    {
                        curve.AddCycleEvent(cycleEvent);
                    }
                }
            }
        }
    }
}
