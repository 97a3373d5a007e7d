// Stand-in for the instrument's simulator firmware (Instrument.exe): instrument state and commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace InstrumentFirmware
{
    /// <summary>
    /// The instrument's state: status keys (StatusFile ones kept in StatusFile.ini), Config.ini, the
    /// usage log, standby and the files under the simulator root (%FLASH%, %TEMP%, %DATA%, %BIN%).
    /// A command line is a script: lines run in turn and the first error ends it, unless the line
    /// starts with '~'. Each command answers with output lines and an exit code "command:library:error"
    /// ("0" when it succeeded); library 2 error 1 is a missing file, library 2 error 2 an aborted command.
    /// </summary>
    internal sealed class Firmware
    {
        private const string Missing = ":2:1";
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _status = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, KeyValuePair<char, string>> _statusFile = new Dictionary<string, KeyValuePair<char, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _config = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _usageLog = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, KeyValuePair<int, Func<Command, string>>> _commands;
        private readonly string _root;
        private readonly string _bin;
        private DateTime? _standbyEnd;

        public Firmware(string root, string bin, bool safeBoot)
        {
            _root = root;
            _bin = bin;
            SafeBoot = safeBoot;
            Version = typeof(Firmware).Assembly.GetName().Version;
            // Command ids 91 (Status), 66 (Config), 2 (Del) and 213 (CRC) are those the PC side tests for.
            _commands = new Dictionary<string, KeyValuePair<int, Func<Command, string>>>(StringComparer.OrdinalIgnoreCase)
            {
                { "Status", Entry(91, c => Status(c, false)) },
                { "StatusFile", Entry(92, c => Status(c, true)) },
                { "Config", Entry(66, Config) },
                { "UsageLog", Entry(93, UsageLog) },
                { "Del", Entry(2, Delete) },
                { "CRC", Entry(213, Crc) },
                { "DateTime", Entry(94, SetDateTime) },
                { "Standby", Entry(95, Standby) },
                { "BufferSelector", Entry(96, BufferSelector) },
                { "Hotel", Entry(97, Hotel) },
                { "Dock", Entry(98, Dock) },
                { "SimSensorgram", Entry(99, SimSensorgram) },
                { "Wait", Entry(100, Wait) },
                { "Sequence", Entry(101, Sequence) },
                { "Shell", Entry(102, Shell) },
                { "Echo", Entry(103, Echo) },
            };
        }

        public bool SafeBoot { get; }

        public Version Version { get; }

        private string ConfigPath => Path.Combine(_root, "Config.ini");

        private string StatusFilePath => Path.Combine(_root, "StatusFile.ini");

        private static KeyValuePair<int, Func<Command, string>> Entry(int id, Func<Command, string> handler) =>
            new KeyValuePair<int, Func<Command, string>>(id, handler);

        /// <summary>
        /// Loads Config.ini and StatusFile.ini, takes the startup exit codes a simulated failing
        /// start left in SimulatedStartupErrors.txt (once), then runs the preparation script SimPrep.seq.
        /// </summary>
        public void Boot()
        {
            Directory.CreateDirectory(Path.Combine(_root, "Temp"));
            Directory.CreateDirectory(Path.Combine(_root, "Data"));
            ReadIni(ConfigPath, (section, key, value) => _config["[" + section + "]" + key] = value);
            ReadIni(StatusFilePath, (section, key, value) =>
            {
                _statusFile[key] = new KeyValuePair<char, string>(char.ToLowerInvariant(section[0]), value);
                _status[key] = value;
            });
            _status["VersionProduct"] = Version.ToString();
            var startupErrors = Path.Combine(_root, "SimulatedStartupErrors.txt");
            _status["StartupExitCodes"] = File.Exists(startupErrors) ? File.ReadAllText(startupErrors).Trim() : "";
            File.Delete(startupErrors);
            var preparation = Path.Combine(_root, "SimPrep.seq");
            if (File.Exists(preparation))
                RunScript(File.ReadAllLines(preparation), line => { }, CancellationToken.None);
        }

        public string GetStatus(string key)
        {
            lock (_lock)
                return _status.TryGetValue(key, out var value) ? value : null;
        }

        public string GetConfig(string key)
        {
            lock (_lock)
                return _config.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// Runs a command line as sent over the link; the link reference " -r&lt;hex&gt;." is dropped.
        /// </summary>
        public string Run(string commandLine, Action<string> output, CancellationToken token)
        {
            var script = Regex.Replace(commandLine, @"\s-r[0-9a-fA-F]+\.(?=\s|$)", "");
            try
            {
                return RunScript(script.Split('\n'), output, token);
            }
            catch (OperationCanceledException)
            {
                return "0:2:2";
            }
        }

        private string RunScript(IEnumerable<string> lines, Action<string> output, CancellationToken token)
        {
            foreach (var text in lines)
            {
                var line = text.Trim();
                var ignoreError = line.StartsWith("~");
                var exitCode = RunLine(ignoreError ? line.Substring(1) : line, output, token);
                if (exitCode != "0" && !ignoreError)
                    return exitCode;
            }
            return "0";
        }

        /// <summary>
        /// "IF &lt;condition&gt; THEN &lt;command&gt;" and "WHILE -c&lt;count&gt; &lt;condition&gt; DO &lt;command&gt;" wrap a
        /// command; anything else is a command name and its arguments. An unknown command gives 0:1:1.
        /// </summary>
        private string RunLine(string line, Action<string> output, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            line = Regex.Replace(line, "%(FLASH|TEMP|DATA|BIN)%", m => Folder(m.Groups[1].Value.ToUpperInvariant()), RegexOptions.IgnoreCase);
            var match = Regex.Match(line, @"^IF\s+(.*?)\s+THEN\s+(.*)$", RegexOptions.IgnoreCase);
            if (match.Success)
                return IsTrue(match.Groups[1].Value) ? RunLine(match.Groups[2].Value, output, token) : "0";
            match = Regex.Match(line, @"^WHILE\s+-c(\d+)\s+(.*?)\s+DO\s+(.*)$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                for (var count = int.Parse(match.Groups[1].Value); count > 0 && IsTrue(match.Groups[2].Value); count--)
                {
                    var exitCode = RunLine(match.Groups[3].Value, output, token);
                    if (exitCode != "0")
                        return exitCode;
                }
                return "0";
            }

            var words = Regex.Matches(line, @"(?:""[^""]*""|[^\s""])+").Cast<Match>().Select(m => m.Value).ToList();
            if (words.Count == 0)
                return "0";
            if (!_commands.TryGetValue(words[0], out var entry))
                return "0:1:1";
            try
            {
                return entry.Value(new Command(entry.Key, words.Skip(1).ToList(), output, token));
            }
            catch (OperationCanceledException)
            {
                return entry.Key + ":2:2";
            }
            catch (IOException)
            {
                return entry.Key + ":2:3";
            }
        }

        private string Folder(string name)
        {
            var folder = name == "FLASH" ? _root : name == "BIN" ? _bin : Path.Combine(_root, name == "TEMP" ? "Temp" : "Data");
            return folder.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// A condition compares two values with '=' or '&lt;&gt;' (case ignored, quotes dropped) or is a
        /// single "true"; %S{key}, GetStatus("key","default") and FileExist("file") are replaced first.
        /// </summary>
        private bool IsTrue(string condition)
        {
            condition = Regex.Replace(condition, @"%S\{([^}]*)\}", m => GetStatus(m.Groups[1].Value) ?? "");
            condition = Regex.Replace(condition, @"FileExist\(\s*""([^""]*)""\s*\)", m => File.Exists(m.Groups[1].Value) ? "true" : "false", RegexOptions.IgnoreCase);
            condition = Regex.Replace(condition, @"GetStatus\(\s*""([^""]*)""\s*,\s*""([^""]*)""\s*\)", m => GetStatus(m.Groups[1].Value) ?? m.Groups[2].Value, RegexOptions.IgnoreCase);
            var match = Regex.Match(condition, "^(.*?)(<>|=)(.*)$");
            if (!match.Success)
                return Unquote(condition).Equals("true", StringComparison.OrdinalIgnoreCase);
            var equal = Unquote(match.Groups[1].Value).Equals(Unquote(match.Groups[3].Value), StringComparison.OrdinalIgnoreCase);
            return match.Groups[2].Value == "=" ? equal : !equal;
        }

        private static string Unquote(string text) => text.Trim().Trim('"');

        /// <summary>
        /// Sets the assigned keys, typed by -vb, -vi, -vd or -vs (text when none): a value not of the
        /// type gives error 3. StatusFile keeps them in StatusFile.ini too, and without values puts
        /// the kept ones back. Without values Status lists the keys asked for ('*' matches any text;
        /// a missing key gives 91:7 unless -i); -d&lt;seconds&gt; goes on listing the values that change
        /// until the command is killed, -g ends each listing with "Go".
        /// </summary>
        private string Status(Command c, bool keep)
        {
            var type = char.ToLowerInvariant((c.Option('v') ?? "s").FirstOrDefault());
            if (c.Assignments.Count == 0)
            {
                if (!keep)
                    return ListStatus(c);
                lock (_lock)
                {
                    foreach (var pair in _statusFile)
                        _status[pair.Key] = pair.Value.Value;
                    Monitor.PulseAll(_lock);
                }
                return "0";
            }

            var values = new List<KeyValuePair<string, string>>();
            foreach (var pair in c.Assignments)
            {
                var value = type == 'b' ? pair.Value.ToLowerInvariant() : pair.Value;
                if (type == 'b' && value != "true" && value != "false" ||
                    type == 'i' && !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ||
                    type == 'd' && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    return c.Fail(3);
                values.Add(new KeyValuePair<string, string>(pair.Key, value));
            }
            lock (_lock)
            {
                foreach (var pair in values)
                {
                    _status[pair.Key] = pair.Value;
                    if (keep)
                        _statusFile[pair.Key] = new KeyValuePair<char, string>(type, pair.Value);
                }
                if (keep)
                    File.WriteAllLines(StatusFilePath, _statusFile.GroupBy(p => p.Value.Key).SelectMany(g =>
                        new[] { g.Key == 'b' ? "[Boolean]" : g.Key == 'i' ? "[Integer]" : g.Key == 'd' ? "[Double]" : "[String]" }
                            .Concat(g.Select(p => p.Key + "=" + p.Value.Value))));
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        private string ListStatus(Command c)
        {
            var delay = c.Option('d');
            var seconds = 0;
            if (delay != null && !int.TryParse(delay, out seconds))
                return c.Fail(3);
            var reported = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (c.Token.Register(() => { lock (_lock) Monitor.PulseAll(_lock); }))
                for (var first = true; ; first = false)
                {
                    List<KeyValuePair<string, string>> values;
                    lock (_lock)
                    {
                        UpdateStandby();
                        values = Select(_status, c.Words, out var missing);
                        if (missing && !c.Has("-i"))
                            return c.Fail(7);
                    }
                    var changed = values.Where(p => !reported.TryGetValue(p.Key, out var old) || old != p.Value).ToList();
                    foreach (var pair in changed)
                    {
                        c.Output(pair.Key + "=" + pair.Value);
                        reported[pair.Key] = pair.Value;
                    }
                    if (c.Has("-g") && (first || changed.Count > 0))
                        c.Output("Go");
                    if (delay == null)
                        return "0";
                    lock (_lock)
                    {
                        c.Token.ThrowIfCancellationRequested();
                        Monitor.Wait(_lock, Math.Max(seconds, 1) * 1000);
                    }
                    c.Token.ThrowIfCancellationRequested();
                }
        }

        private static List<KeyValuePair<string, string>> Select(Dictionary<string, string> values, List<string> keys, out bool missing)
        {
            missing = false;
            var selected = new List<KeyValuePair<string, string>>();
            foreach (var key in keys.Count == 0 ? new List<string> { "*" } : keys)
            {
                if (key.Contains("*"))
                {
                    var pattern = new Regex("^" + Regex.Escape(key).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
                    selected.AddRange(values.Where(p => pattern.IsMatch(p.Key)).OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase));
                }
                else if (values.TryGetValue(key, out var value))
                    selected.Add(new KeyValuePair<string, string>(values.Keys.First(k => k.Equals(key, StringComparison.OrdinalIgnoreCase)), value));
                else
                    missing = true;
            }
            return selected;
        }

        /// <summary>
        /// "[Section]Key=Value" sets (an empty value removes the key), "[Section]Key" reads; a key
        /// without section takes the one before it, and "[Section]" alone sets it. -a lists the whole
        /// Config.ini. Reading fails with error 2 when there is no Config.ini.
        /// </summary>
        private string Config(Command c)
        {
            var lines = new List<string>();
            lock (_lock)
            {
                var section = "Config";
                var changed = false;
                foreach (var word in c.Args.Where(a => !a.StartsWith("-")))
                {
                    var match = Regex.Match(word, @"^(?:\[([^\]]+)\])?([^=]*)(=(.*))?$");
                    if (match.Groups[1].Success)
                        section = match.Groups[1].Value;
                    if (match.Groups[2].Value.Length == 0)
                        continue;
                    var key = "[" + section + "]" + match.Groups[2].Value;
                    if (match.Groups[3].Success)
                    {
                        var value = Unquote(match.Groups[4].Value);
                        if (value.Length == 0)
                            _config.Remove(key);
                        else
                            _config[_config.Keys.FirstOrDefault(k => k.Equals(key, StringComparison.OrdinalIgnoreCase)) ?? key] = value;
                        changed = true;
                    }
                    else if (!File.Exists(ConfigPath))
                        return c.Fail(2);
                    else
                        lines.AddRange(Select(_config, new List<string> { key }, out _).Select(p => p.Key + "=" + p.Value));
                }
                if (changed)
                    File.WriteAllLines(ConfigPath, _config.GroupBy(p => p.Key.Substring(1, p.Key.IndexOf(']') - 1), StringComparer.OrdinalIgnoreCase)
                        .SelectMany(g => new[] { "[" + g.Key + "]" }.Concat(g.Select(p => p.Key.Substring(p.Key.IndexOf(']') + 1) + "=" + p.Value))));
                if (c.Has("-a"))
                {
                    if (!File.Exists(ConfigPath))
                        return c.Fail(2);
                    lines.AddRange(File.ReadAllLines(ConfigPath));
                }
            }
            lines.ForEach(c.Output);
            return "0";
        }

        /// <summary>Usage log keys: set, cleared with -z or an empty value, or listed.</summary>
        private string UsageLog(Command c)
        {
            List<KeyValuePair<string, string>> values;
            lock (_lock)
            {
                foreach (var pair in c.Assignments)
                {
                    if (c.Has("-z") || pair.Value.Length == 0)
                        _usageLog.Remove(pair.Key);
                    else
                        _usageLog[pair.Key] = pair.Value;
                }
                if (c.Assignments.Count > 0)
                    return "0";
                values = Select(_usageLog, c.Words, out var missing);
                if (missing)
                    return c.Fail(7);
            }
            values.ForEach(p => c.Output(p.Key + "=" + p.Value));
            return "0";
        }

        private string Delete(Command c)
        {
            var file = c.Words.FirstOrDefault();
            if (file == null)
                return c.Fail(3);
            if (File.Exists(file))
                File.Delete(file);
            else if (!c.Has("-i"))
                return c.Id + Missing;
            return "0";
        }

        /// <summary>Lists "0x&lt;CRC-32&gt; &lt;name&gt;" for the files of a folder; error 3 when it has none.</summary>
        private string Crc(Command c)
        {
            var folder = c.Words.FirstOrDefault();
            var files = folder != null && Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).ToList() : new List<string>();
            if (files.Count == 0)
                return c.Fail(3);
            foreach (var file in files)
            {
                var crc = 0xffffffff;
                foreach (var b in File.ReadAllBytes(file))
                {
                    crc ^= b;
                    for (var bit = 0; bit < 8; bit++)
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                c.Output(string.Format(CultureInfo.InvariantCulture, "0x{0:x8} {1}", crc ^ 0xffffffff, Path.GetFileName(file)));
            }
            return "0";
        }

        /// <summary>-n&lt;yyyy-MM-dd;HH:mm:ss&gt; sets the clock; the simulator runs on the PC's clock, so only the value is checked.</summary>
        private string SetDateTime(Command c)
        {
            var value = c.Option('n');
            return value == null || DateTime.TryParseExact(value, "yyyy-MM-dd;HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
                ? "0" : c.Fail(3);
        }

        /// <summary>
        /// "s" starts standby for -m&lt;n&gt;s seconds or -m&lt;n&gt; hours (else [Config]StandbyTime hours, else 24);
        /// "k" stops it. StandbyState is Running while StandbyRemainingTime counts down, then None.
        /// </summary>
        private string Standby(Command c)
        {
            var mode = c.Words.FirstOrDefault() ?? "";
            lock (_lock)
            {
                if (mode.Equals("k", StringComparison.OrdinalIgnoreCase))
                    _standbyEnd = DateTime.UtcNow;
                else if (mode.Equals("s", StringComparison.OrdinalIgnoreCase))
                {
                    var time = c.Option('m') ?? (_config.TryGetValue("[Config]StandbyTime", out var hours) ? hours : "24");
                    var seconds = time.EndsWith("s", StringComparison.OrdinalIgnoreCase);
                    if (!double.TryParse(seconds ? time.Substring(0, time.Length - 1) : time, NumberStyles.Float, CultureInfo.InvariantCulture, out var amount))
                        return c.Fail(3);
                    _standbyEnd = DateTime.UtcNow.AddSeconds(seconds ? amount : amount * 3600);
                    _status["StandbyState"] = "Running";
                }
                else
                    return c.Fail(3);
                UpdateStandby();
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        private void UpdateStandby()
        {
            if (_standbyEnd == null)
                return;
            var remaining = (int)Math.Ceiling((_standbyEnd.Value - DateTime.UtcNow).TotalSeconds);
            _status["StandbyRemainingTime"] = Math.Max(remaining, 0).ToString(CultureInfo.InvariantCulture);
            if (remaining > 0)
                return;
            _status["StandbyState"] = "None";
            _standbyEnd = null;
        }

        /// <summary>-c&lt;0-4&gt; sets the number of buffer positions; a letter moves to that position, which must exist.</summary>
        private string BufferSelector(Command c)
        {
            lock (_lock)
            {
                var options = c.Option('c');
                if (options != null)
                {
                    if (!int.TryParse(options, out var count) || count < 0 || count > 4)
                        return c.Fail(3);
                    _status["BufferSelectorOptions"] = options;
                }
                var position = c.Words.FirstOrDefault();
                if (position != null)
                {
                    _status.TryGetValue("BufferSelectorOptions", out var installed);
                    int.TryParse(installed, out var positions);
                    var index = "ABCD".IndexOf(position.ToUpperInvariant(), StringComparison.Ordinal);
                    if (position.Length != 1 || index < 0 || index >= Math.Max(positions, 1))
                        return c.Fail(3);
                    _status["BufferPosition"] = position.ToUpperInvariant();
                }
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        /// <summary>AL&lt;0|1&gt; switches the sample compartment light, HL&lt;0|1&gt; the hotel light.</summary>
        private string Hotel(Command c)
        {
            lock (_lock)
            {
                foreach (var word in c.Words)
                {
                    var match = Regex.Match(word, "^(AL|HL)([01])$", RegexOptions.IgnoreCase);
                    if (!match.Success)
                        return c.Fail(3);
                    _status[match.Groups[1].Value.ToUpperInvariant() == "AL" ? "LightInSampleCompartment" : "LightInHotel"] = match.Groups[2].Value == "1" ? "true" : "false";
                }
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        /// <summary>
        /// -o opens the chip hatch, "d" docks the chip and closes the hatch, "u" undocks. With
        /// [Simulator]DockCheckChipDoor=true a chip does not dock while the hatch is open (error 4).
        /// </summary>
        private string Dock(Command c)
        {
            lock (_lock)
            {
                if (c.Has("-o"))
                    _status["SimulatorChipDoorOpen"] = "true";
                var mode = c.Words.FirstOrDefault() ?? "";
                if (mode.Equals("d", StringComparison.OrdinalIgnoreCase))
                {
                    if (GetConfig("[Simulator]DockCheckChipDoor") == "true" && GetStatus("SimulatorChipDoorOpen") == "true")
                        return c.Fail(4);
                    _status["Docked"] = "true";
                    _status["SimulatorChipDoorOpen"] = "false";
                }
                else if (mode.Equals("u", StringComparison.OrdinalIgnoreCase))
                    _status["Docked"] = "false";
                else if (mode.Length > 0)
                    return c.Fail(3);
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        /// <summary>Each name=number sets status SimulatorSensorgram&lt;Name&gt;, which the sensorgram simulation reads.</summary>
        private string SimSensorgram(Command c)
        {
            lock (_lock)
            {
                foreach (var pair in c.Assignments)
                {
                    if (!double.TryParse(pair.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                        return c.Fail(3);
                    _status["SimulatorSensorgram" + char.ToUpperInvariant(pair.Key[0]) + pair.Key.Substring(1)] = pair.Value;
                }
                Monitor.PulseAll(_lock);
            }
            return "0";
        }

        private string Wait(Command c)
        {
            if (!double.TryParse(c.Words.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                return c.Fail(3);
            if (c.Token.WaitHandle.WaitOne(TimeSpan.FromSeconds(seconds)))
                throw new OperationCanceledException();
            return "0";
        }

        /// <summary>Runs a sequence file, relative to the simulator root unless rooted.</summary>
        private string Sequence(Command c)
        {
            var file = Path.Combine(_root, Unquote(c.Words.FirstOrDefault() ?? ""));
            return File.Exists(file) ? RunScript(File.ReadAllLines(file), c.Output, c.Token) : c.Id + Missing;
        }

        /// <summary>
        /// "shell -x &lt;command line&gt;", as the terminal sends a typed line: runs the rest of its line
        /// (after its options) as a command line and answers with that line's exit code.
        /// </summary>
        private string Shell(Command c) =>
            RunScript(new[] { string.Join(" ", c.Args.SkipWhile(a => a.StartsWith("-"))) }, c.Output, c.Token);

        /// <summary>Writes its words (quotes dropped) as one line, each %S{key} replaced by that status value.</summary>
        private string Echo(Command c)
        {
            c.Output(Regex.Replace(string.Join(" ", c.Args.Select(Unquote)), @"%S\{([^}]*)\}", m => GetStatus(m.Groups[1].Value) ?? ""));
            return "0";
        }

        private static void ReadIni(string file, Action<string, string, string> add)
        {
            if (!File.Exists(file))
                return;
            var section = "";
            foreach (var line in File.ReadAllLines(file, Encoding.Default).Select(l => l.Trim()))
            {
                var match = Regex.Match(line, @"^\[(.+)\]$");
                if (match.Success)
                    section = match.Groups[1].Value;
                else if (line.Contains("=") && section.Length > 0)
                    add(section, line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
            }
        }

        /// <summary>One command's arguments: options start with '-', assignments hold '=', the rest are words.</summary>
        private sealed class Command
        {
            public Command(int id, List<string> args, Action<string> output, CancellationToken token)
            {
                Id = id;
                Args = args;
                Output = output;
                Token = token;
                Assignments = args.Where(a => !a.StartsWith("-") && a.Contains("="))
                    .Select(a => new KeyValuePair<string, string>(a.Substring(0, a.IndexOf('=')), Unquote(a.Substring(a.IndexOf('=') + 1)))).ToList();
                Words = args.Where(a => !a.StartsWith("-") && !a.Contains("=")).Select(Unquote).ToList();
            }

            public int Id { get; }
            public List<string> Args { get; }
            public Action<string> Output { get; }
            public CancellationToken Token { get; }
            public List<KeyValuePair<string, string>> Assignments { get; }
            public List<string> Words { get; }

            public bool Has(string option) => Args.Any(a => a.Equals(option, StringComparison.OrdinalIgnoreCase));

            /// <summary>The text after "-&lt;letter&gt;" of the first such option, e.g. "4" for -c4.</summary>
            public string Option(char letter) =>
                Args.FirstOrDefault(a => a.Length > 2 && a[0] == '-' && char.ToLowerInvariant(a[1]) == letter)?.Substring(2);

            public string Fail(int error) => Id + ":0:" + error;
        }
    }
}
