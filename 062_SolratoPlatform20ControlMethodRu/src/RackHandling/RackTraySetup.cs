/*
 * Holds the tray and rack layout read from an ini section or given directly: how many trays fit,
 * how many rack positions each tray has, and which rack names are allowed at each position.
 * LoadRackManagerFromMethodTrayBlock reads a method's tray block line by line, and for each tray
 * calls GetRack once per rack position, sharing one line parser. GetRack and TryCreateRack check
 * names against GetValidRackNames and build racks from the given rack definitions. Parse problems
 * are logged on the MethodParser and parsing goes on, so a rack or tray that fails is left null
 * rather than stopping the load.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.RackHandling
{
    [System.ComponentModel.Localizable(false)]
    public class RackTraySetup
    {
        #region members and properties
        /// <summary>
        /// One list per rack position, indexed from zero, while callers pass positions counted from
        /// 1.
        /// </summary>
        private List<string>[] _validNamesLists;
        public int MaxTrays { get; set; }
        public int RacksPerTray { get; private set; }
        public bool IsRequiredInMdl { get; private set; }
        #endregion members and properties

        #region constructor
        internal RackTraySetup(IniSection section)
        {
            Load(section);
        }

        /// <summary>
        /// Each entry of validRackLists fills the next position, starting with position 1, and is
        /// split on ';' and ',' only. Positions with no entry stay null.
        /// </summary>
        internal RackTraySetup(int maxTrays, int racksPerTray, IEnumerable<string> validRackLists = null)
        {
            MaxTrays = maxTrays;
            RacksPerTray = racksPerTray;

            _validNamesLists = new List<string>[RacksPerTray];

            if (validRackLists != null)
            {
                var position = 0;
                foreach (var item in validRackLists)
                {
                    string[] racks = item.Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    var tmpList = new List<string>();
                    tmpList.AddRange(racks);
                    _validNamesLists[position++] = tmpList;
                }
            }
        }
        #endregion constructor

        #region methods
        /// <summary>
        /// Reads the keys ValidRacks1 up to ValidRacksN, where N is RacksPerTray. Any key that
        /// splits to no names throws IniFileException, so a loaded setup has a non-empty list at
        /// every position.
        /// </summary>
        private void Load(IniSection section)
        {
            MaxTrays = section.GetInt("MaxTrays");
            RacksPerTray = section.GetInt("RacksPerTray");
            IsRequiredInMdl = section.GetBool("IsRequired", false);

            _validNamesLists = new List<string>[RacksPerTray];

            for (int position = 0; position < RacksPerTray; position++)
            {
                var racks = new List<string>();
                string key = String.Format(CultureInfo.InvariantCulture, "ValidRacks{0}", (position + 1));
                string[] tokens = section.GetString(key).Split(";, \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 1)
                {
                    throw new IniFileException(section.SectionName, key, "No racks defined");
                }
                racks.AddRange(tokens);
                _validNamesLists[position] = racks;
            }
            // Runs only after every expected key has been read.
            section.CheckForUnusedKeys();
        }

        /// <summary>
        /// Takes a 1-based position; 0 or anything above RacksPerTray throws instead of indexing
        /// the array.
        /// </summary>
        public IEnumerable<string> GetValidRackNames(int rackPosition)
        {
            if (rackPosition <= 0 || rackPosition > RacksPerTray)
            {
                throw new ArgumentOutOfRangeException("rackPosition", rackPosition, "Rack position out of range");
            }
            return _validNamesLists[rackPosition - 1];
        }

        /// <summary>
        /// Each line in the block is a tray position followed by one rack spec per rack position,
        /// and the block ends at an END line. Trays that are never listed stay null in the array
        /// passed to the new RackManager.
        /// </summary>
        internal RackManager LoadRackManagerFromMethodTrayBlock(MethodParser methodParser, RackManager sourceManager)
        {
            StringParser lineParser;
            MethodRackTray[] trays = new MethodRackTray[MaxTrays];

            while (methodParser.TryGetNextLine(out lineParser))
            {
                string token;
                lineParser.TryGetNextToken(out token);
                if (token.Equals("END", StringComparison.OrdinalIgnoreCase))
                {
                    if (!lineParser.IsEndReached())
                    {
                        methodParser.AddErrorMessage(lineParser, "Unexpected text after END statement");
                    }
                    break;
                }

                int trayPosition;
                // A token that is not a number becomes -1, so it fails the range check below and
                // gets the same message.
                if (!(Int32.TryParse(token, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out trayPosition)))
                {
                    trayPosition = -1;
                }
                if (trayPosition < 1 || trayPosition > MaxTrays)
                {
                    methodParser.AddErrorMessage(lineParser,
                        String.Format(CultureInfo.InvariantCulture,"Invalid tray position, expecting integer range: 1 - {0}", MaxTrays));
                    continue;
                }

                // A repeated tray number is reported and its line is skipped, so the first
                // definition is kept.
                if (trays[trayPosition - 1] != null)
                {
                    methodParser.AddErrorMessage(lineParser,
                        String.Format(CultureInfo.InvariantCulture, "Tray position {0} is already defined", trayPosition));
                    continue;
                }

                var tray = new MethodRackTray(RacksPerTray);
                trays[trayPosition - 1] = tray;

                for (int i = 0; i < RacksPerTray; i++)
                {
                    // lineParser goes by ref because GetRack may put back a copy of the parser
                    // when no plate id follows the name.
                    tray[i] = GetRack(methodParser, ref lineParser, i + 1, trayPosition, sourceManager.Definitions);
                }
                if (!lineParser.IsEndReached())
                {
                    methodParser.AddErrorMessage(lineParser, "Expecting end of line");
                }
            }
            var rackManager = new RackManager(true, trays, sourceManager.ReagentStation, sourceManager.Definitions, sourceManager.Needle);
            rackManager.CopyTrayPositioningInHotelFrom(sourceManager);
            return rackManager;
        }

        /// <summary>
        /// Returns null, after logging an error, when the name is missing, when it starts with a
        /// plate-id option, or when it is not valid for this position. It also returns null, with
        /// no error, for "None" given without an id.
        /// </summary>
        internal Solrato.Platform20.Common.Positioning.RackPositions.Rack GetRack(MethodParser methodParser, ref StringParser lineParser, int rackPosition ,int trayPosition,
            Solrato.Platform20.Common.Positioning.RackPositions.RackDefinitions rackDefinitions)
        {
            string rackName;
            if (!lineParser.TryGetNextToken(out rackName))
            {
                methodParser.AddErrorMessage(lineParser, String.Format(CultureInfo.InvariantCulture, "Missing rack name for position {0}", rackPosition));
                return null;
            }

            if (rackName.StartsWith("-i", StringComparison.OrdinalIgnoreCase))
            {
                methodParser.AddErrorMessage(lineParser, "Plate id cannot be specified before the rack/plate name");
                // Consumes one more token before giving up on this position.
                lineParser.GetNextToken();
                return null;
            }

            string plateId;
            bool isNoneToken = rackName.Equals("None", StringComparison.OrdinalIgnoreCase);
            // TryParsePlateId moves the parser even when no option is found, so this copy is
            // restored in that case to leave the next rack name unread.
            StringParser lineParserCopy = lineParser.Clone();
            if (!TryParsePlateId(methodParser, lineParser, out plateId))
            {
                lineParser = lineParserCopy;
                if (!isNoneToken)
                {
                    // The default id numbers plates across all trays, so with 4 racks per tray,
                    // tray 2 position 3 gives "Plate 7".
                    plateId = FormattableString.Invariant($"Plate {(trayPosition - 1) * RacksPerTray + rackPosition}");
                }
            }

            if (isNoneToken)
            {
                // With "None" and no option, plateId keeps the empty string from TryParsePlateId,
                // so only an id given with the option reaches this error.
                if (!string.IsNullOrWhiteSpace(plateId))
                {
                    methodParser.AddErrorMessage(lineParser, "Plate id cannot be specified without a rack/plate");
                }
                return null;
            }

            var validRackNames = GetValidRackNames(rackPosition).ToList();
            bool isRackValid = validRackNames.Any(name => rackName.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (!isRackValid && rackPosition == 2)
            {
                isRackValid = validRackNames.Any(name => rackName.Equals(name, StringComparison.OrdinalIgnoreCase));
            }
            if (!isRackValid)
            {
                methodParser.AddErrorMessage(lineParser, "Invalid rack name, expected: " + string.Join(", ", validRackNames));
                return null;
            }
            return new Solrato.Platform20.Common.Positioning.RackPositions.Rack(rackDefinitions.GetDefinition(rackName)) { UserDefinedId = plateId };
        }

        /// <summary>
        /// Returns true whenever an option is present, even a wrong letter or a missing argument;
        /// in those cases an error is logged and the id stays empty.
        /// </summary>
        private static bool TryParsePlateId(MethodParser methodParser, StringParser lineParser, out string idDefinition)
        {
            idDefinition = "";

            lineParser.WindToNonwhiteSpaceChar();

            char c;
            if (lineParser.IsOption(out c))
            {
                if (Char.ToUpperInvariant(c) != 'I')
                {
                    methodParser.AddErrorMessage(lineParser, "Invalid option, expected the '-i', rack/plate id option");
                }
                else if (!lineParser.TryGetCurrentToken(out idDefinition))
                {
                    methodParser.AddErrorMessage(lineParser, "Missing rack/plate id option argument");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A blank or "None" type succeeds with a null rack. It fails when the type is not valid
        /// for the position or has no definition, and a null plateId is stored as an empty string.
        /// </summary>
        internal bool TryCreateRack(Solrato.Platform20.Common.Positioning.RackPositions.RackDefinitions rackDefinitions, int rackPosition, string rackType, string plateId, out Solrato.Platform20.Common.Positioning.RackPositions.Rack rack)
        {
            if (string.IsNullOrWhiteSpace(rackType))
            {
                rackType = "None";
            }

            if (rackType.Equals("None", StringComparison.OrdinalIgnoreCase))
            {
                rack = null;
                return true;
            }

            var isValidRack = GetValidRackNames(rackPosition).ToList().Any(name => rackType.Equals(name, StringComparison.OrdinalIgnoreCase));
            Solrato.Platform20.Common.Positioning.RackPositions.RackDefinition definition;
            if (!isValidRack || !rackDefinitions.TryGetDefinition(rackType, out definition))
            {
                rack = null;
                return false;
            }
            rack = new Solrato.Platform20.Common.Positioning.RackPositions.Rack(definition) { UserDefinedId = plateId ?? "" };
            return true;
        }
        #endregion methods
    }
}
