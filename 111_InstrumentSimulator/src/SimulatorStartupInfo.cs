/*
 * Collects the simulator's start options: saved settings first, then the command line, which
 * overrides them. The constructor copies acceleration, address and instrument type from settings.
 * InitializeFromCommandLine then strips one leading / or - from each argument and passes it to
 * ParseArgument, which sets the matching property or throws InvalidCommandLineArgumentException.
 * Numeric options are range-checked by ParseArgumentValue. Callers read the properties afterwards,
 * where SpecialStartMode and StartSimulator tell them whether to exit, restart or only connect to
 * the given address.
 */
using System;
using System.Globalization;
using System.Text;
using Solrato.InstrumentCommunication;
using InstrumentSimulator.Model;
using InstrumentSimulator.Properties;

namespace InstrumentSimulator
{
    /// <summary>
    /// Used to setup a number of options or read them from command line or
    /// settings when the simulator is started.
    /// </summary>
    internal class SimulatorStartupInfo
    {
        /// <summary>
        /// Starts from the settings value; an argument beginning with Acc or Speed replaces it with
        /// a value from 0 to 99.
        /// </summary>
        public int Acceleration { get; private set; }
        /// <summary>
        /// Stays null unless a BufferSelectorOption argument sets it to a value from 0 to 4.
        /// </summary>
        public int? BufferSelectorOptions { get; private set; }
        /// <summary>
        /// Null when no hotel argument is given; false for size 2, true for size 6.
        /// </summary>
        public bool? UseLargeHotel { get; private set; }
        public InstrumentTypeId? InstrumentType { get; private set; }
        /// <summary>
        /// 0, 1 or 2 when set from the command line; otherwise it stays 0.
        /// </summary>
        public int SaveStateBetweenSessions { get; private set; }
        public SpecialStartMode SpecialStartMode { get; private set; }
        /// <summary>
        /// Set only when the array has more than one element, because element 0 is never parsed.
        /// </summary>
        public bool IsStartedWithCommandLineArguments { get; private set; }

        /// <summary>
        /// Keeps InstrumentAddress.Simulator unless the setting or an address argument parses
        /// successfully.
        /// </summary>
        public InstrumentAddress Address { get; private set; } = InstrumentAddress.Simulator;
        public bool StartSimulator { get; private set; } = true; // When specifying an instrument IP other than 127.0.0.1 the similator won't start, only a connection is made

        internal SimulatorStartupInfo(Properties.Settings settings)
        {
            Acceleration = settings.SimulatorAcceleration;
            if (InstrumentAddress.TryParse(settings.SimulatorAddress??"127.0.0.1", out var address))
                Address = address;
            if (Instrument.TryStringToInstrumentTypeId(settings.InstrumentType, out var t))
                InstrumentType = t;
        }

        public void InitializeFromCommandLine(string[] commandLineArguments)
        {
            // Element 0 is skipped, so an array with one element counts as no arguments at all.
            if (commandLineArguments.Length <= 1)
                return;
            IsStartedWithCommandLineArguments = true;
            for (var ix = 1; ix < commandLineArguments.Length; ix++)
            {
                var arg = commandLineArguments[ix];
                if (arg.StartsWith("/") || arg.StartsWith("-"))
                    arg = arg.Substring(1); // Skip start slash
                // Help and Exit do not stop the loop, so later arguments are still parsed and can
                // still throw.
                ParseArgument(arg);
            }
            // Checked after the loop, so an invalid later argument throws its own error first;
            // Length > 2 means more than one parsed argument.
            if (!StartSimulator && commandLineArguments.Length > 2) // When specifying an instrument IP no other parameters are allowed
                throw new InvalidCommandLineArgumentException("When an instrument address is specified on the command line it cannot be combined with other arguments.");
        }

        private void ParseArgument(string arg)
        {
            if (arg.Equals("?", StringComparison.CurrentCulture) ||
                arg.Equals("HELP", StringComparison.CurrentCultureIgnoreCase))
            {
                DisplayUsage();
                SpecialStartMode = SpecialStartMode.Exit;
                return;
            }

            // The order of the tests sets precedence: an argument matched by an earlier test never
            // reaches the later ones, and anything that matches nothing is tried as an address.
            if (arg.StartsWith("HOTEL", StringComparison.CurrentCultureIgnoreCase))
            {
                var error = "Invalid hotel size specified: /" + arg;
                // The range check lets 2 to 6 through, so the switch must reject 3, 4 and 5:
                // HotelSize=6 gives true, HotelSize=4 throws here, and a bare Hotel yields 0,
                // which fails the range check.
                switch (ParseArgumentValue(arg, 2, 6, error))
                {
                    case 2:
                        UseLargeHotel = false;
                        break;
                    case 6:
                        UseLargeHotel = true;
                        break;
                    default:
                        throw new InvalidCommandLineArgumentException(error);
                }
            }
            else if (arg.StartsWith("BufferSelectorOption", StringComparison.CurrentCultureIgnoreCase))
                BufferSelectorOptions = ParseArgumentValue(arg, 0, 4, "Invalid buffer selector option specified: /" + arg);
            else if (Instrument.TryStringToInstrumentTypeId(arg, out var t))
                InstrumentType = t;
            else if (arg.StartsWith("Acc", StringComparison.CurrentCultureIgnoreCase) ||
                     arg.StartsWith("Speed", StringComparison.CurrentCultureIgnoreCase))
                Acceleration = ParseArgumentValue(arg, 0, 99, "Invalid simulator speed option specified: /" + arg);
            else if (arg.Equals("Exit", StringComparison.CurrentCultureIgnoreCase))
                SpecialStartMode = SpecialStartMode.Exit;
            else if (arg.Equals("Restart", StringComparison.CurrentCultureIgnoreCase))
                SpecialStartMode = SpecialStartMode.Restart;
            else if (arg.StartsWith("SaveStateBetweenSessions", StringComparison.CurrentCultureIgnoreCase))
                SaveStateBetweenSessions = ParseArgumentValue(arg, 0, 2, "Invalid simulator Save state between sessions option specified: /" + arg);
            else if (InstrumentAddress.TryParse(arg, out var address))
            {
                StartSimulator = arg.StartsWith("127.0.0.1");
                Address = address;
            }
            else
                throw new InvalidCommandLineArgumentException("Invalid instrument address/IP address specified: " + arg);
        }

        private static int ParseArgumentValue(string arg, int from, int to, string errorMessageIfFailure)
        {
            // Only the text after the first '=' is parsed. With no '=' the value stays 0, so a
            // bare /Speed means 0, while a bare /HotelSize fails its range.
            var valueIx = arg.IndexOf('=');
            var value = 0;
            if (valueIx != -1)
            {
                // A parse failure becomes -1, which is below every lower bound passed in here, so
                // Speed=abc throws; the number is read with the current culture.
                if (!int.TryParse(arg.Substring(valueIx + 1), NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out value))
                    value = -1;
            }
            // Both bounds are inclusive: Speed=99 passes and Speed=100 throws.
            if (value < from || value > to)
                throw new InvalidCommandLineArgumentException(errorMessageIfFailure);
            return value;
        }

        public static void DisplayUsage()
        {
            // The same text goes to the console and to a modal message box.
            Native.AllocConsole();
            var sb = new StringBuilder();
            sb.AppendLine("InstrumentSimulator [<instrumentAddress>] [/HotelSize=2|/HotelSize=6] [/BufferSelectorOptions=<0-4>] [/Speed=<0-99>]");
            sb.AppendLine(" <instrumentAddress> - IP address and port of a E141 CPU card. Example 203.0.113.14:51986");
            sb.AppendLine("                       To just change port use \"127.0.0.1:<#port>\". Example 127.0.0.1:127");
            sb.AppendLine("                       When an instrument address other than 127.0.0.1 is specified, the simulator isn't started,");
            sb.AppendLine("                        instead a connection is just established with the specified address.");
            sb.AppendLine("                       No other options are allowed.");
            sb.AppendLine(" /HotelSize=2   - Use the small hotel, i.e. Solrato 8K.");
            sb.AppendLine(" /HotelSize=6   - Use the large hotel, i.e. Solrato 8K+.");
            sb.AppendLine(" /BufferSelectorOptions=# - Include the buffer selector valve > 0, with the specified number of positions enabled. I.e. instruments from 2018 Q2.");
            sb.AppendLine(" /8K            - Solrato 8K instrument, i.e. HotelSize=2,BufferSelectorOptions=4");
            sb.AppendLine(" /8K+           - Solrato 8K+ instrument, i.e. HotelSize=6,BufferSelectorOptions=4");
            sb.AppendLine(" /8KClassic     - Solrato 8K instrument 2016-2017, i.e. HotelSize=2,BufferSelectorOptions=0");
            sb.AppendLine(" /8K-           - Solrato 8K instrument 2016-2017, i.e. HotelSize=2,BufferSelectorOptions=0");
            sb.AppendLine(" /1K            - Solrato 1K instrument, i.e. HotelSize=1,BufferSelectorOptions=0");
            sb.AppendLine(" /1K+           - Solrato 1K+ instrument, i.e. HotelSize=2,BufferSelectorOptions=4");
            sb.AppendLine(" /1S+           - Solrato 1S+ instrument, i.e. HotelSize=2,BufferSelectorOptions=4");
            sb.AppendLine(" /Speed=# - Set the simulator acceleration, 0-99.");
            sb.AppendLine(" /Exit    - Exit any running simulator. All other arguments are ignored.");
            sb.AppendLine(" /Restart  - Exits any running simulator and starts a new simulator with the specified arguments.");
            sb.AppendLine(" /SaveStateBetweenSessions=# - 0: Keep current setting. 1: Save state. 2: Start with default state.");
            sb.AppendLine(" /Help    - Displays this help text.");

            Console.WriteLine(sb.ToString());
            System.Windows.Forms.MessageBox.Show(sb.ToString(), @"Instrument Simulator");
        }
    }
}
