using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace InstrumentSimulator.Model
{
    internal static class InstrumentTypeIdExtensions
    {
        private static readonly Dictionary<InstrumentTypeId, string> _instrumentTypeToInstrumentFormatMap = new Dictionary<InstrumentTypeId, string>
        {
            {InstrumentTypeId.Solrato8K, "Solrato8K"},   //old generation 8K
            {InstrumentTypeId.Solrato8KModel2018, "Solrato8K"},   // "new" generation 8K
            {InstrumentTypeId.Solrato8kPlus, "Solrato8K+"},   //new generation 8K with large hotel
            {InstrumentTypeId.Solrato1K, "Solrato1K"},
            {InstrumentTypeId.Solrato1kPlus, "Solrato1K+"},
            {InstrumentTypeId.Solrato1sPlus, "Solrato1S+"},
            {InstrumentTypeId.RUdolf, "RUdolf"},
            {InstrumentTypeId.RUdolfPlus, "RUdolf+"},
        };

        /// <summary>
        /// Unknown is excluded explicitly so an unrecognised type never reports a buffer selector.
        /// </summary>
        public static bool HasBufferSelector(this InstrumentTypeId typeId)
        {
            // Not classic Solrato 8K, not Solrato 1K - but every other known type
            switch (typeId)
            {
                case InstrumentTypeId.Solrato8K:
                case InstrumentTypeId.Solrato1K:
                    return false;
                default:
                    return typeId != InstrumentTypeId.Unknown;
            }
        }

        public static bool HasLargeHotel(this InstrumentTypeId typeId)
        {
            return typeId == InstrumentTypeId.Solrato8kPlus || typeId == InstrumentTypeId.RUdolfPlus;
        }

        /// <summary>
        /// Must agree with HasBufferSelector: the types returning false there return 0 options
        /// here, all others 4.
        /// </summary>
        public static int DefaultBufferSelectorOptions(this InstrumentTypeId typeId)
        {
            // Between 8K Model 2018 and Solrato 8K default, Solrato 8K default does not have buffer selector
            if (typeId == InstrumentTypeId.Solrato8K || typeId == InstrumentTypeId.Unknown)
                return 0;
            // Solrato 1K also does not have buffer selector
            if (typeId == InstrumentTypeId.Solrato1K)
                return 0;
            // Everything else has 4 buffer selector options
            return 4;
        }

        public static bool IsFamily8K(this InstrumentTypeId typeId)
        {
            return typeId == InstrumentTypeId.Solrato8KModel2018 ||
                   typeId == InstrumentTypeId.Solrato8K ||
                   typeId == InstrumentTypeId.Solrato8kPlus ||
                   typeId == InstrumentTypeId.RUdolf ||
                   typeId == InstrumentTypeId.RUdolfPlus;
        }

        public static bool IsRUdolfPrototype(this InstrumentTypeId typeId)
        {
            return typeId == InstrumentTypeId.RUdolf ||
                   typeId == InstrumentTypeId.RUdolfPlus;
        }

        public static bool IsFamilyUno(this InstrumentTypeId typeId)
        {
            return typeId == InstrumentTypeId.Solrato1K ||
                   typeId == InstrumentTypeId.Solrato1kPlus ||
                   typeId == InstrumentTypeId.Solrato1sPlus;
        }

        /// <summary>
        /// Shelf count per type: 1K has one shelf, the two large-hotel types six, and every other
        /// type, including Unknown, two.
        /// </summary>
        public static int HotelShelfCount(this InstrumentTypeId typeId)
        {
            if (typeId == InstrumentTypeId.Solrato1K)
                return 1;
            if (typeId == InstrumentTypeId.Solrato8kPlus)
                return 6;
            if (typeId == InstrumentTypeId.RUdolfPlus)
                return 6;
            return 2;
        }

        public static bool HasRemovableTray(this InstrumentTypeId typeId)
        {
            return IsFamily8K(typeId);
        }

        public static int NumberOfChannels(this InstrumentTypeId typeId)
        {
            return IsFamily8K(typeId) ? 8 : 1;
        }

        /// <summary>
        /// The 8K family reports 2 flow cells against 8 channels, while the single-channel types
        /// report 6 flow cells.
        /// </summary>
        public static int NumberOfFlowCells(this InstrumentTypeId typeId)
        {
            return IsFamily8K(typeId) ? 2 : 6;
        }

        /// <summary>
        /// For known instrument types, gets just the firmware package file name without folder
        /// For example: RUdolfSimulator.fwp
        /// </summary>
        public static string GetFirmwarePackageFileNamePart(this InstrumentTypeId typeId)
        {
            // Unknown and any unlisted type fall through to the 8K package name, so this never
            // returns null.
            switch (typeId)
            {
                case InstrumentTypeId.Solrato1K:
                case InstrumentTypeId.Solrato1kPlus:
                case InstrumentTypeId.Solrato1sPlus:
                    return "Solrato1KSimulator.fwp";
                case InstrumentTypeId.RUdolf:
                case InstrumentTypeId.RUdolfPlus:
                    return "RUdolfSimulator.fwp";
                default:
                    return "Solrato8KSimulator.fwp";
            }
        }

        /// <summary>
        /// For known instrument types, maps them to the full firmware file name where it would be installed
        /// Returns null if the firmware package file cannot be found
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns>string with full path name to firmware package file</returns>
        public static string GetFullFirmwarePackageFileName(this InstrumentTypeId typeId)
        {
            // System folder of entry assembly (in the install folder or build output folder)
            var systemFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // The entry assembly location is used, so this throws if there is no managed entry
            // assembly.
            var filename = typeId.GetFirmwarePackageFileNamePart();
            var fileName = Path.Combine(systemFolder, filename);
            if (File.Exists(fileName))
                return fileName;

            // Maybe running from within visual studio, look for files in:
            //   InstrumentSimulator/System/*
            //   Solrato Insight Control Software/BuildOutput/x64/InstrumentSimulator/System/*
            var instrumentSimulatorFolder = Path.GetFileName(systemFolder);
            // Candidates are tried in order and the first existing file wins; relative paths are
            // resolved against the executable folder and normalised by GetFullPath.
            foreach (var simSysFolder in new[]
                     {
                         @"System",
                         @"..\..\..\..\System",
                         @"..\..\..\..\..\BuildOutput\x64\" + instrumentSimulatorFolder + @"\System"
                     })
            {
                var fullPath = Path.GetFullPath(Path.Combine(Path.Combine(systemFolder, simSysFolder), filename));
                if (File.Exists(fullPath))
                    return fullPath;
            }

            // This only happens if the InstrumentSimulator cannot locate a .fwp at one of the aforementioned locations
            return null;
        }

        public static string ToInstrumentTypeString(this InstrumentTypeId typeId)
        {
            string instrumentTypeString;
            if (_instrumentTypeToInstrumentFormatMap.TryGetValue(typeId, out instrumentTypeString))
                return instrumentTypeString;
            // Unknown has no entry in the map, so it always reaches this throw.
            throw new ArgumentOutOfRangeException("typeId", String.Format("InstrumentTypeId={0} has no defined instrumentType representation", typeId));
        }
    }
}
