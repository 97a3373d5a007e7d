/*
 * Holds a method run's rack setup: an ordered list of trays of racks, an optional reagent station,
 * the rack definitions built from them, and the needle configuration used for vial lookups.
 * Position queries check the reagent station first and fall back to the tray at the given index.
 * The booking variants mark the vials they find as booked, so a later check can tell which racks
 * and trays are in use. Most members lock on the instance, and the nested calls between them rely
 * on that lock being re-entrant. Clones carry their own tray list, while the definitions, needle
 * configuration and hotel handler are shared with the source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodRun.RackHandling;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Contains the current racks set in hotel and in (reagent station and table) trays.
    /// </summary>
    /// <remarks>
    /// Could be extended to handle wash rack too.
    /// </remarks>
    public class RackManager : ICloneable, IDisposable
    {
        #region Private members

        /// <summary>
        /// Fully qualified, so this logger type is not confused with another type of the same name.
        /// </summary>
        private readonly Solrato.Platform20.Common.Logging.ILogger _logger;
        /// <summary>
        /// Index in this list is the tray index used by every lookup; null entries are allowed and
        /// are treated as trays with no racks.
        /// </summary>
        private readonly List<MethodRackTray> _trays = new List<MethodRackTray>();

        private bool _disposed;

        #endregion

        #region Properties needed for the MethodOptimization Application

        public bool UseHotel { get; set; }
        public IList<MethodRackTray> Trays { get { return _trays; } }
        public Rack ReagentStation { get; set; }
        public RackDefinitions Definitions { get; }

        // for synchronization of access to hotel status
        public IMethodHotelHandler HotelHandler { get; set; }

        #endregion

        #region Constructors

        public RackManager()
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            UseHotel = false;
            // Starts with a single tray, so lookups with tray index 0 find a tray instead of
            // failing the range check.
            _trays.Add(new MethodRackTray(2));
            ReagentStation = null;
            Definitions = RackDefinitions.Empty;
            // Every constructor ends up with a needle configuration, so needle lookups never see a
            // null Needle unless it is set to null later.
            Needle = new MultiNeedle(1, 0);
        }

        public RackManager(bool useRackHotel, IEnumerable<MethodRackTray> useTrays, Rack useReagentStation)
            : this(useRackHotel, useTrays, useReagentStation,
                BuildDefinitions(useTrays, useReagentStation))
        {
        }

        /// <summary>
        /// Flattens all racks of all trays, treating a null tray sequence or a null tray as empty
        /// and skipping null racks, then adds the reagent station's definition, drops nulls and
        /// keeps each definition once.
        /// </summary>
        private static RackDefinitions BuildDefinitions(IEnumerable<MethodRackTray> useTrays, Rack useReagentStation)
        {
            // For two trays that both hold a rack with the same definition, plus a reagent
            // station, the result holds two definitions after Distinct.
            var trays = useTrays?
                            .SelectMany(t => t ?? Enumerable.Empty<Rack>()) ?? Enumerable.Empty<Rack>();
            return new RackDefinitions(trays.Select(r => r?.RackDefinition).Append(useReagentStation?.RackDefinition).Where(d => d != null).Distinct());
        }

        public RackManager(bool useRackHotel, IEnumerable<MethodRackTray> useTrays, Rack useReagentStation, RackDefinitions definitions)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            UseHotel = useRackHotel;
            if (useTrays != null)
            {
                // The trays are copied into this manager's own list, so later changes to the
                // caller's collection do not reach it; a null sequence leaves the list empty.
                _trays.AddRange(useTrays);
            }
            ReagentStation = useReagentStation;
            // Definitions are required here, unlike trays and reagent station, which may be null.
            Definitions = definitions ?? throw new ArgumentNullException(nameof(definitions));
            Needle = new MultiNeedle(1, 0);
        }

        internal RackManager(bool useRackHotel, IEnumerable<MethodRackTray> useTrays, Rack useReagentStation,
            MultiNeedle needles) : this(useRackHotel, useTrays, useReagentStation,
            BuildDefinitions(useTrays, useReagentStation), needles)
        {
        }

        /// <summary>
        /// Chains to the four-argument constructor first, which assigns a default needle, and then
        /// replaces it with the given configuration.
        /// </summary>
        internal RackManager(bool useRackHotel, IEnumerable<MethodRackTray> useTrays, Rack useReagentStation, RackDefinitions definitions,
            MultiNeedle needles) : this(useRackHotel, useTrays, useReagentStation, definitions)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            Needle = needles;
        }

        #endregion

        #region IClonable implementation

        /// <summary>
        /// Clears before adding, so the new sequence fully replaces the old one; if adding throws,
        /// the list is left empty.
        /// </summary>
        public void ReplaceTrays(IEnumerable<MethodRackTray> trays)
        {
            _trays.Clear();
            _trays.AddRange(trays);
        }

        /// <summary>
        /// Copies hotel positions pairwise by index up to the shorter of the two lists, skipping
        /// any pair where either tray is null; racks are not touched.
        /// </summary>
        public void CopyTrayPositioningInHotelFrom(RackManager source) 
        {
            if (_trays == null || source._trays == null)
                return;

            for (var i = 0; i < source.Trays.Count && i < _trays.Count; i++)
            {
                if (_trays[i] == null || source._trays[i] == null)
                    continue;
                _trays[i].TrayPositionInHotel = source._trays[i].TrayPositionInHotel;
            }
        }

        public RackManager Clone()
        {
            // Locks so the trays and reagent station are not replaced while they are being copied.
            lock (this)
            {
                // Each tray and the reagent station are copied through their own Clone, with null
                // trays staying null; Definitions, Needle and HotelHandler are passed as the same
                // references.
                var clonedRackManager = new RackManager(UseHotel,
                    _trays.Select(tray => (MethodRackTray) tray?.Clone()).ToList(), ReagentStation?.Clone(), Definitions, Needle)
                {
                    HotelHandler = HotelHandler
                };
                return clonedRackManager;
            }
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion //ICloneable implementation
             
        //Book is allowed since IsVialPresent is called from outer methods, does not allow multiple booking because already booked might be excluded or not booked at all, in which case it is not possible
        //to continue and thus this should as well return false
        internal bool IsVialPresent(int trayIndex, string rackPosition, bool bookVial = false)
        {
            // Lookup order is reagent station first, then the tray at trayIndex, so a position
            // found in the reagent station succeeds whatever trayIndex is.
            lock (this)
            {
                Vial returnedVial = null;
                // A failed reagent station lookup resets the vial to null, which is what triggers
                // the tray fallback below.
                if (ReagentStation != null && !ReagentStation.TryGetVial(rackPosition, out returnedVial))
                    returnedVial = null;
                if (returnedVial == null)
                {
                    // An invalid or empty tray slot gives false instead of an exception, unlike
                    // GetRackAtPosition.
                    if (trayIndex < 0 || trayIndex >= _trays.Count)
                        return false;
                    if (_trays[trayIndex] == null)
                        return false;
                    if (!_trays[trayIndex].TryGetVial(rackPosition, out returnedVial))
                        return false;
                }
                // Booking is only reached once a vial was found, so returnedVial is not null here.
                if (bookVial)
                    returnedVial.IsBooked = true;
                return true;
            }
        }

        //Check if given vials are safe to use with the given needle configuration
        //TrayIndex used for trays, reagentStation uses ConnectedTrayIndex
        //bookAffectedVials is allowed, since this is only called from methodOptimization places before trying to book the vial in the unoptimized method, same argument as IsVialPresent
        internal bool IsNeedlePositionSafe(int trayIndex, string position, bool bookAffectedVials = false)
        {
            lock (this)
            {
                Vial[] returnedVials;
                // The affected vials are booked only after the whole lookup succeeded; on failure
                // nothing is booked.
                if (!TryGetVialsAffectedByNeedles(trayIndex, position, out returnedVials))
                    return false;
                if (bookAffectedVials)
                    foreach (var vial in returnedVials)
                        vial.IsBooked = true;
                return true;
            }
        }

        internal bool TryGetVialsAffectedByNeedles(int trayIndex, string position, out Vial[] returnedVials)
        {
            lock (this)
            {
                returnedVials = null;
                // The reagent station wins whenever it holds a vial at this position; trayIndex is
                // only used when it does not.
                if (ReagentStation != null && ReagentStation.IsVialPresent(position))
                {
                    //vial presence has been checked, should always work if IsVial is implemented correct...
                    return ReagentStation.TryGetVialsAffectedByNeedles(position, Needle, out returnedVials);
                }
                // For an index outside 0 to Count-1 or a null tray, the out array stays null and
                // false is returned.
                if (trayIndex < 0 || trayIndex >= _trays.Count)
                    return false;
                if (_trays[trayIndex] == null)
                    return false;
                return _trays[trayIndex].TryGetVialsAffectedByNeedles(position, Needle, out returnedVials);
            }
        }

        //Book is allowed as this is either called from outer methods or IsVialPresent
        internal bool IsReagentStationPosition(string positionName, bool bookVial = false)
        {
            lock (this)
            {
                if (ReagentStation == null)
                    return false;

                // Requires the name to begin with the reagent station's rack position id, ignoring
                // case, before asking the rack for the vial.
                if (!positionName.StartsWith(ReagentStation.RackPositionId, StringComparison.OrdinalIgnoreCase))
                    return false;

                if (!ReagentStation.TryGetVial(positionName, out Vial vial))
                    return false;

                if (bookVial)
                {
                    vial.IsBooked = true;
                }

                return true;
            }
        }

        internal static bool IsRunningBufferPosition(string positionName)
        {
            // Only an exact match counts, ignoring case: "b1" is a running buffer position, "B10"
            // is not.
            return positionName.Equals("B1", StringComparison.OrdinalIgnoreCase);
        }

        //book is allowed, since this is only called from methodOptimization or IsVialPresent
        internal bool IsReagentStationNeedlePositionSafe(string position, bool bookAffectedVials = false)
        {
            lock (this)
            {
                // Unlike TryGetVialsAffectedByNeedles, this never falls back to a tray; without a
                // reagent station the position is not safe.
                if (ReagentStation == null)
                    return false;
                Vial[] returnedVials;
                if (!ReagentStation.TryGetVialsAffectedByNeedles(position, Needle, out returnedVials))
                    return false;
                if (bookAffectedVials)
                    foreach (var vial in returnedVials)
                        vial.IsBooked = true;
                return true;
            }
        }

        internal int GetNumberOfTrays()
        {
            lock (this)
            {
                return (_trays.Count);
            }
        }

        internal bool ContainsAnyBookedVialsInTrays()
        {
            // No lock is taken; null entries in the tray list are skipped.
            return _trays.Any(t => t != null && t.ContainsAnyBookedVials());
        }

        /// <summary>
        /// An invalid tray index throws, while a null tray yields null; what an invalid
        /// rackPosition does depends on the tray's RackAtPosition indexer.
        /// </summary>
        internal Rack GetRackAtPosition(int trayIndex, int rackPosition)
        {
            lock (this)
            {
                if (trayIndex < 0 || trayIndex >= _trays.Count)
                    throw new ArgumentOutOfRangeException("trayIndex");

                if (_trays[trayIndex] == null)
                    return null;

                return _trays[trayIndex].RackAtPosition[rackPosition];
            }
        }

        internal string GetRackFileName(int trayIndex, int rackPosition)
        {
            lock (this)
            {
                var rack = GetRackAtPosition(trayIndex, rackPosition);
                // Returns an empty string when there is no rack, otherwise only the file name part
                // of the rack's path.
                return rack == null ? "" : Path.GetFileName(rack.FileName);
            }
        }

        internal string GetRackName(int trayIndex, int rackPosition)
        {
            lock (this)
            {
                var rack = GetRackAtPosition(trayIndex, rackPosition);
                // Returns the text "None" for an empty slot, so callers can show it as is.
                return rack == null ? "None" : rack.FileNameWithoutExtension;
            }
        }

        internal bool IsRackAtPositionUsed(int trayIndex, int rackPosition)
        {
            lock (this)
            {
                // An empty slot or null tray counts as unused.
                return (GetRackAtPosition(trayIndex, rackPosition)?.ContainsAnyBookedVials() ?? false);
            }
        }

        internal string GetUserDefinedRackId(string positionName)
        {
            int trayIndex;
            int rackIndex;
            lock (this)
            {
                string innerVialPositionName;
                // Positions that cannot be parsed give null instead of an exception.
                if (!RackTray.TryParsePositionName(positionName, out trayIndex, out rackIndex, out innerVialPositionName))
                    return null;
                // The parsed tray number is turned into a list index: 3 becomes 2, while both 0
                // and 1 become 0.
                var trayInputIndex = trayIndex == 0 ? 0 : trayIndex - 1;
                if (rackIndex == 0)
                    return null; //IsVial, prefix might point to a tray

                // An index past the end of the tray list throws from GetRackAtPosition.
                return GetRackAtPosition(trayInputIndex, rackIndex)?.UserDefinedId;
            }
        }
        internal string GetUserDefinedRackId(int trayIndex, int rackPosition)
        {
            lock (this)
            {
                return GetRackAtPosition(trayIndex, rackPosition)?.UserDefinedId;
            }
        }

        internal MethodRunExitCode ValidateAndPrepareTrayPositionsInHotel()
        {
            // Takes non-null trays that already have a hotel position or hold booked vials; this
            // method does not lock.
            var hotelTrays = _trays.Where(t => t != null && (t.TrayPositionInHotel > 0 || t.ContainsAnyBookedVials())).ToList();
            // If any such tray has an explicit position, the positions are only validated, never
            // changed.
            if (hotelTrays.Any(t => t.TrayPositionInHotel > 0))
            {
                // Two trays with the same hotel position, for example both at 2, make the setup
                // invalid.
                if(hotelTrays.GroupBy(t=>t.TrayPositionInHotel).Any(g=>g.Count()>1))
                    return MethodRunExitCode.HotelPositionWithMoreThanOneTray;

                // A tray with booked vials but no position, next to trays that do have one, means
                // the user positioned only part of the trays.
                if (hotelTrays.Where(t => t.TrayPositionInHotel <= 0).Any(t => t.ContainsAnyBookedVials()))
                    return MethodRunExitCode.IncompleteHotelTrayPositioning;
                return MethodRunExitCode.None;
            }

            // With no explicit positions, every non-null tray gets its list index plus one; null
            // entries still use up a number, so trays [A, null, B] get positions 1 and 3.
            var i = 1;
            foreach (var tray in _trays)
            {
                if(tray!=null) 
                    tray.TrayPositionInHotel = i;
                i++;
            }
            return MethodRunExitCode.None;
        }

        internal void RegisterTrayUsage(int trayIndex, int cycleNumber)
        {
            lock (this)
            {
                if (trayIndex < 0 || trayIndex >= _trays.Count)
                    throw new ArgumentOutOfRangeException("trayIndex");

                // A null tray slot is silently ignored, but an index outside the list throws.
                var rackTray = _trays[trayIndex];
                if(rackTray!=null)
                    rackTray.UsedUntilCycle = cycleNumber;
            }
        }

        #region Private MethodOptimization related methods

        /// <summary>
        /// Compares this to the other rack manager, to determine if there has been changes to the rack setup, which requires an update of the rack status of the method.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        private bool MyIsSameRackSetup(RackManager other)
        {

            // The reagent station is compared by file name without extension when this manager has
            // one.
            if (ReagentStation != null)
            {
                if (other.ReagentStation == null)  // method and rack man have ReagentStation
                    return false;
                if (ReagentStation.FileNameWithoutExtension != other.ReagentStation.FileNameWithoutExtension)
                    return false;
            }
            if (UseHotel != other.UseHotel)
                return false;
            // Trays are compared by count and then pairwise by index, so the same trays in a
            // different order count as a different setup.
            if (_trays.Count != other.Trays.Count)
                return false;
            for (var i = 0; i < _trays.Count; i++)
            {
                var t1 = _trays[i];
                var t2 = other.Trays[i];
                // Two null trays at the same index match; one null and one non-null do not.
                if (t1 != null || t2 != null)
                {
                    if (t1 == null || t2 == null)
                        return false;

                    if (t1.Count != t2.Count)
                        return false;

                    for (var j = 0; j < t1.Count; j++)
                    {
                        var r1 = t1[j];
                        var r2 = t2[j];
                        if (r1 != null)
                        {
                            if (r2 == null)
                                return false;
                            // Racks are compared only by file name without extension, so two rack
                            // files of the same name in different folders count as the same setup.
                            if (r1.FileNameWithoutExtension !=
                                r2.FileNameWithoutExtension)
                                return false;
                        }
                        else if (r2 != null)
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached only if all tray and rack checks pass; a different needle configuration
            // still makes the setups differ.
            return (Needle.Equals(other.Needle));
        }

        /// <summary>
        /// Compare rack setup for another rack manager. If needle configuration does not match that
        /// will be considered a difference too.
        /// </summary>
        /// <param name="other">Rack manager to compare with</param>
        /// <returns>true when equal</returns>
        public bool IsSameRackSetup(RackManager other)
        {
            return MyIsSameRackSetup(other);
        }

        /// <summary>
        /// Returns a string that describes how the rack manager is configured with
        /// respect to racks and tray settings.
        /// </summary>
        /// <remarks>
        /// Only intenden for temporary debugging and tracing.
        /// </remarks>
        /// <param name="separator">Description separator character.</param>
        /// <returns>String with rack setup debug description</returns>
        public string GetRackSetupDebugDescription(string separator)
        {
            StringBuilder sb = new StringBuilder();
            // Mark this description with an id. Makes it easier to see when configuration changed.
            sb.AppendFormat(CultureInfo.InvariantCulture, "Id={0:x}", GetHashCode());
            // ReagentStation
            sb.Append(separator);
            sb.Append("ReagentStation=");
            if (ReagentStation == null)
            {
                sb.Append("null");
            }
            else
            {
                sb.Append("\"");
                sb.Append(Path.GetFileName(ReagentStation.FileName));
                sb.Append("\"");
            }
            // UseHotel
            sb.Append(separator);
            sb.Append("UseHotel=");
            sb.Append(UseHotel.ToString());
            // Trays
            sb.Append(separator);
            sb.Append("Number of trays=");
            sb.Append(_trays.Count.ToString(NumberFormatInfo.InvariantInfo));
            for (int trayIndex = 0; trayIndex < _trays.Count; trayIndex++)
            {
                sb.Append(separator);
                // The doubled brace is written as a single literal brace by AppendFormat.
                sb.AppendFormat(CultureInfo.InvariantCulture, "Tray[{0}]={{", trayIndex);
                // The tray is used here through its RackTray base, which is enumerated as a
                // sequence of racks.
                RackTray tray = _trays[trayIndex];
                if (tray == null)
                {
                    sb.Append("null}");
                }
                else
                {
                    sb.Append("Position=");
                    sb.Append(tray.TrayPositionInHotel);
                    sb.Append(", ");
                    int rackOffset = 1;
                    // Despite its name, this flag is false only before the first rack, so the
                    // comma goes before every rack except the first.
                    bool first = false;
                    foreach (Rack rack in tray)
                    {
                        if (first)
                        {
                            sb.Append(", ");
                        }
                        first = true;
                        sb.Append("R");
                        // Rack labels count from 1, so the first rack in a tray is shown as R1.
                        sb.Append(rackOffset);
                        if (rack == null)
                        {
                            sb.Append("=null");
                        }
                        else
                        {
                            sb.Append("=\"");
                            sb.Append(Path.GetFileName(rack.FileName));
                            sb.Append("\"");
                        }
                        rackOffset++;
                    }
                    sb.Append("}");
                }
            }
            return sb.ToString();
        }
        public string GetRackSetupDebugDescription()
        {
            return GetRackSetupDebugDescription("; ");
        }
        public void DebugTrace(string format, params object[] args)
        {
            // The format is applied with the invariant culture, so numbers and dates in the title
            // do not depend on the machine's culture.
            var message = string.Format(CultureInfo.InvariantCulture, format, args);
            _logger.Info($"{message} > Rack Settings: {GetRackSetupDebugDescription()}");
        }
        public void DebugTrace(string title)
        {
            _logger.Info($"{title} > Rack Settings: {GetRackSetupDebugDescription()}");
        }


        #endregion

        /// <summary>
        /// Used by every needle-affected vial lookup; set by the constructors and shared with
        /// clones.
        /// </summary>
        internal MultiNeedle Needle { get; set; }

        #region IDisposable Members

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose (internal).
        /// </summary>
        /// <param name="disposing">Set to true when called by user</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_trays != null)
                {
                    // Releases the list's references to the trays without disposing the trays
                    // themselves; other holders, such as the caller that supplied them, keep their
                    // own references.
                    for (int index = _trays.Count-1; index >= 0; index--)
                    {
                        _trays[index] = null;
                    }
                    _trays.Clear();
                }
            }

            _disposed = true;
        }
        #endregion IDisposable
    }
}
