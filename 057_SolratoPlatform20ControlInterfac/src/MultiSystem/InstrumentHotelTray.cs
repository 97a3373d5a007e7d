/*
 * Models which rack ids each plate position of an instrument hotel can hold, layered as plate
 * position, tray and hotel. Each layer has a Merge that combines several configurations index by
 * index and takes the union of allowed rack ids at every plate position, so a merged hotel accepts
 * anything any input accepted. ParseFromIniSection builds a hotel from an ini-style section in
 * which every tray shares one plate layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    public sealed class InstrumentHotelPlatePosition
    {
        public InstrumentHotelPlatePosition(IEnumerable<string> allowedRacks)
        {
            // Copying into a case-insensitive set makes "rackA" and "RACKA" one entry, so
            // IsAllowed ignores case.
            AllowedRacks = allowedRacks?.ToHashSet(StringComparer.OrdinalIgnoreCase) ??
                           throw new ArgumentNullException(nameof(allowedRacks));
            // "None" is always present, so an empty position is allowed at every plate position
            // whatever the input lists.
            if (!AllowedRacks.Contains("None"))
            {
                AllowedRacks.Add("None");
            }
        }

        private HashSet<string> AllowedRacks { get; }

        public IEnumerable<string> AllowedRackIds => AllowedRacks;

        public bool IsAllowed(string rackId)
        {
            return AllowedRacks.Contains(rackId);
        }

        public static InstrumentHotelPlatePosition Merge(IEnumerable<InstrumentHotelPlatePosition> capabilities)
        {
            // Takes the union of every position's ids, and the constructor re-adds "None" if
            // needed. An empty input gives a position that allows only "None".
            return new(
                capabilities.SelectMany(p => p.AllowedRackIds)
                            .Distinct(StringComparer.OrdinalIgnoreCase));
        }
    }

    public sealed class InstrumentHotelTrayCapabilities
    {
        private readonly List<InstrumentHotelPlatePosition> _platePositions;
        public InstrumentHotelTrayCapabilities(IEnumerable<InstrumentHotelPlatePosition> platePositions)
        {
            if (platePositions == null)
            {
                throw new ArgumentNullException(nameof(platePositions));
            }
            // The list fixes plate order, so GetPlatePositionCapabilities indexes from 0 and
            // throws ArgumentOutOfRangeException outside 0..NumberOfPlates-1.
            _platePositions = platePositions.ToList();
        }

        public IEnumerable<InstrumentHotelPlatePosition> PlatePositions => _platePositions;
        public int NumberOfPlates => _platePositions.Count;

        public InstrumentHotelPlatePosition GetPlatePositionCapabilities(int plateIndex)
        {
            return _platePositions[plateIndex];
        }

        public static InstrumentHotelTrayCapabilities Merge(IEnumerable<InstrumentHotelTrayCapabilities> capabilities)
        {
            // The merged tray has as many plates as the largest input. At index i only trays with
            // more than i plates contribute, so trays with 2 and 3 plates give plate 2 from the
            // second tray alone. Max throws on an empty input.
            var maxPlatesPosition = capabilities.Max(c => c.NumberOfPlates);
            return new(Enumerable.Range(0, maxPlatesPosition)
                                 .Select(
                                     i => capabilities.Where(t => t.NumberOfPlates > i)
                                                      .Select(t => t.GetPlatePositionCapabilities(i)))
                                 .Select(InstrumentHotelPlatePosition.Merge));
        }
    }

    public sealed class InstrumentHotelCapabilities
    {
        /// <summary>
        /// Every tray slot refers to the same tray capabilities instance, repeated
        /// numInstrumentTrays times.
        /// </summary>
        public InstrumentHotelCapabilities(
            InstrumentHotelTrayCapabilities trayCapabilities,
            int numInstrumentTrays,
            int maxTraysAllowedInMethod) : this(
            Enumerable.Repeat(trayCapabilities, numInstrumentTrays),
            maxTraysAllowedInMethod)
        {
        }

        public InstrumentHotelCapabilities(
            IEnumerable<InstrumentHotelTrayCapabilities> trayCapabilities,
            int maxTraysAllowedInMethod)
        {
            TrayCapabilitiesList = trayCapabilities?.ToList() ??
                                   throw new ArgumentNullException(nameof(trayCapabilities));
            // The length of the tray list becomes the number of trays the instrument holds at
            // once.
            MaxTraysInInstrumentAtOneTime = TrayCapabilities.Count();
            MaxTraysAllowedInMethod = maxTraysAllowedInMethod;
        }

        private List<InstrumentHotelTrayCapabilities> TrayCapabilitiesList { get; }
        public IEnumerable<InstrumentHotelTrayCapabilities> TrayCapabilities => TrayCapabilitiesList;
        public int MaxTraysInInstrumentAtOneTime { get; }
        public int MaxTraysAllowedInMethod { get; }

        public InstrumentHotelTrayCapabilities GetTrayCapability(int trayIndex)
        {
            return TrayCapabilitiesList[trayIndex];
        }

        public static InstrumentHotelCapabilities Merge(IEnumerable<InstrumentHotelCapabilities> capabilities)
        {
            // The largest MaxTraysAllowedInMethod across the inputs becomes the merged method
            // limit. Trays are merged per index, in the same way plates are merged within a tray.
            var maxTraysInInstrument =
                capabilities.Max(c => c.MaxTraysAllowedInMethod);
            return new(
                Enumerable.Range(0, capabilities.Max(c => c.MaxTraysInInstrumentAtOneTime))
                          .Select(
                              i => capabilities.Where(c => c.MaxTraysInInstrumentAtOneTime > i)
                                               .Select(c => c.GetTrayCapability(i)))
                          .Select(InstrumentHotelTrayCapabilities.Merge), maxTraysInInstrument);
        }

        private static string
            GetValidRackEntry(int index) => "ValidRacks" + index.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Reads MaxTrays and RacksPerTray, then one ValidRacksN entry per plate counting from 1,
        /// so RacksPerTray=2 reads ValidRacks1 and ValidRacks2. Each value is split on spaces with
        /// blank pieces dropped, so "A  B" yields A and B, plus None. The single tray layout is
        /// repeated MaxTrays times, and MaxTrays is also used as the method limit.
        /// </summary>
        public static InstrumentHotelCapabilities ParseFromIniSection(HierarchicalTextParser parser)
        {
            var numTrays = parser.Read<int>("MaxTrays");
            var racksPerTray = parser.Read<int>("RacksPerTray");
            return new(
                new(Enumerable.Range(1, racksPerTray)
                              .Select(GetValidRackEntry)
                              .Select(parser.Read<string>)
                              .Select(s => s.Split(' ')
                                            .Where(g => !string.IsNullOrWhiteSpace(g))
                                            .Select(g => g.Trim()))
                              .Select(racks => new InstrumentHotelPlatePosition(racks))), numTrays, numTrays);
        }
    }
}
