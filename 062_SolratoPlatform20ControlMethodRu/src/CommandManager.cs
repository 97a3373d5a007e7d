using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.SignalProcessing;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun
{
#if REPEATED_DEFINITION // repeat of a type built once elsewhere in this part
    /// <summary>
    /// Read-only view of a command configuration after loading. IsValid has meaning only once
    /// IsFinalized is true.
    /// </summary>
    public interface ICommandManager
    {
        Ifc Ifc { get; }
        MultiNeedle Needles { get; }
        RackTraySetup RackTraysSetup { get; }
        SensorgramFilterConfig SensorgramFilter { get; }
        SensorgramTimeAlignerConfig SensorgramTimeAligner { get; }
        SensorgramDespikerConfig SensorgramDespiker { get; }
        bool IsFinalized { get; }
        bool IsValid { get; }
        IReadOnlyCollection<string> LoadErrors { get; }
    }

    /// <summary>
    /// Lookups used while a method run is prepared. The command and curve lookups ignore case in
    /// the name.
    /// </summary>
    interface ICommandManagerInternals
    {
        bool TryGetCommand(string commandName, out CommandDefinitionBase command);
        bool TryGetCurveCommand(string commandName, out CurveCommandDefinition command);
        bool TryGetRuntimeAndBufferFormula(string formulaName, out CommandFormulas formula);
        IEnumerable<string> GetCommands(CommandBlockTypes forCommandBlock);
        ChangeTrayCommand ChangeTrayCommand { get; }
        ReturnTrayCommand ReturnTrayCommand { get; }
    }
#endif

    /// <summary>
    /// Collects command, curve and formula definitions from one or more ini sources, then finalizes
    /// once. Load problems are added to LoadErrors rather than thrown, so every problem can be
    /// reported together before a run.
    /// </summary>
    public class CommandManager : ICommandManagerInternals, ICommandManager
    {
        private const string FormulasSectionSuffix = "Formulas";

        private ChangeTrayCommand _changeTrayCommand = null;
        private ReturnTrayCommand _returnTrayCommand = null;

        /// <summary>
        /// All three maps are keyed case-insensitively, so "flow" and "FLOW" name the same entry. A
        /// later definition with the same name replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, CommandDefinitionBase> _commands = new Dictionary<string, CommandDefinitionBase>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CurveCommandDefinition> _curveCommands = new Dictionary<string, CurveCommandDefinition>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CommandFormulas> _formulas = new Dictionary<string, CommandFormulas>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _loadErrors = new List<string>();

        public Ifc Ifc { get; private set; }
        public MultiNeedle Needles { get; private set; }
        public RackTraySetup RackTraysSetup { get; private set; }
        public SensorgramFilterConfig SensorgramFilter { get; private set; }
        public SensorgramTimeAlignerConfig SensorgramTimeAligner { get; private set; }
        public SensorgramDespikerConfig SensorgramDespiker { get; private set; }

        public bool IsFinalized { get; private set; }
        public bool IsValid { get; private set; }

        public IReadOnlyCollection<string> LoadErrors { get { return _loadErrors; } }
        ChangeTrayCommand ICommandManagerInternals.ChangeTrayCommand { get { return _changeTrayCommand; } }
        ReturnTrayCommand ICommandManagerInternals.ReturnTrayCommand { get { return _returnTrayCommand; } }

        /// <summary>
        /// Defaults used when no configuration section overrides them: one needle, and all three
        /// sensorgram processors enabled.
        /// </summary>
        private void InitializeFromConstructor()
        {
            Needles = new MultiNeedle(numberOfNeedles: 1, needleSpacing: 903);
            SensorgramFilter = new SensorgramFilterConfig(true);
            SensorgramTimeAligner = new SensorgramTimeAlignerConfig(true);
            SensorgramDespiker = new SensorgramDespikerConfig(true);
        }

        public CommandManager(TextReader cmdIniFileNameData)
        {
            InitializeFromConstructor();
            LoadIniFile(cmdIniFileNameData);
        }

        public CommandManager(String cmdIniFileName)
        {
            InitializeFromConstructor();
            LoadIniFile(cmdIniFileName);
        }

        public CommandManager()
        {
            InitializeFromConstructor();
        }

        /// <summary>
        /// Builds a finalized, valid manager with only an Ifc set. It has no commands and skips
        /// FinalizeAndValidateDefinition.
        /// </summary>
        internal static CommandManager ConstructorForTests(int channels, int flowCells)
        {
            return new CommandManager { 
                Ifc = new Ifc(new IfcData { ChannelCount = channels, FlowCellCount = flowCells, ManufactureCode = "112-x1yz", IfcType = "112" }),
                IsFinalized = true,
                IsValid = true
            };
        }

        /// <summary>
        /// Shallow copy. Ifc is cloned, but needles, rack setup, filter settings and every
        /// definition object are shared with the original. A change to one of these objects shows
        /// in both managers.
        /// </summary>
        public CommandManager CreateCopy()
        {
            var result = new CommandManager()
            {
                Ifc = this.Ifc == null ? null : new Ifc(this.Ifc),
                IsFinalized = this.IsFinalized,
                IsValid = this.IsValid,
                Needles = this.Needles,
                RackTraysSetup = this.RackTraysSetup,
                SensorgramDespiker = this.SensorgramDespiker,
                SensorgramFilter = this.SensorgramFilter,
                SensorgramTimeAligner = this.SensorgramTimeAligner
            };
            // Errors are carried over so that the copy reports the same IsValid basis as the
            // original.
            result._loadErrors.AddRange(this._loadErrors);

            result._changeTrayCommand = this._changeTrayCommand;
            result._returnTrayCommand = this._returnTrayCommand;

            foreach (var cmd in this._commands)
            {
                result._commands.Add(cmd.Key, cmd.Value);
            }
            foreach (var cmd in this._curveCommands)
            {
                result._curveCommands.Add(cmd.Key, cmd.Value);
            }
            foreach (var cmd in this._formulas)
            {
                result._formulas.Add(cmd.Key, cmd.Value);
            }

            return result;
        }

        public void AddCommandDefinitions(TextReader commandFileData)
        {
            LoadIniFile(commandFileData);
        }

        public void AddCommandDefinitions(string fileName)
        {
            LoadIniFile(fileName);
        }

        internal void RemoveDefinitionForTesing(string commandName)
        {
            _commands.Remove(commandName);
        }

        /// <summary>
        /// May run only once. Built-in commands are added here, after all files are loaded. A file
        /// section that uses a reserved name is therefore reported and then overwritten, not
        /// silently kept.
        /// </summary>
        public bool FinalizeAndValidateDefinition()
        {
            if (IsFinalized)
            {
                throw new InvalidOperationException("The command definition is already finalized");
            }

            InitializeHardcodedCommands(); // These initializations must occur after loading from ini file
            // SWEEP is the only curve that must come from the files. Its absence fails validation
            // but does not throw.
            if (!_curveCommands.ContainsKey("SWEEP"))
            {
                _loadErrors.Add("Missing required [Curve:SWEEP] definition");
            }
            // This runs after the SWEEP check, so a missing ReferenceSubtraction curve is supplied
            // and is never reported as an error.
            InitializeReferenceSubtractedCurve();

            IsFinalized = true;
            // Every error counts here, including ini parse errors and errors from earlier
            // AddCommandDefinitions calls.
            IsValid = (_loadErrors.Count == 0);
            return IsValid;
        }

        private void InitializeReferenceSubtractedCurve()
        {
            // A user-supplied ReferenceSubtraction curve is kept as long as its type is the
            // response-difference type. Otherwise an error is recorded and the definition is still
            // left in place.
            if (_curveCommands.TryGetValue("ReferenceSubtraction", out CurveCommandDefinition curveInfo))
            {
                if (curveInfo.CurveType != CurveType.ResponseDifference)
                    _loadErrors.Add("[CURVE:ReferenceSubtraction] CurveType must be " +
                        Common.CurveTypeReferenceSubtractedSensorgram.ToString(NumberFormatInfo.InvariantInfo));
                return;
            }

            // Default curve built from a synthetic ini section, so it goes through the same parser
            // as file-defined curves.
            var iniSection = new IniSection { SectionName = "ReferenceSubtraction" };
            iniSection.AddKey("CurveName1", "Ref Ch=%RefCh% Fc=%RefFc%");
            iniSection.AddKey("XAxis", "Time|s");
            iniSection.AddKey("YAxis", "Difference|RU");
            iniSection.AddKey("CurveType", Common.CurveTypeReferenceSubtractedSensorgram.ToString(NumberFormatInfo.InvariantInfo));
            _curveCommands["ReferenceSubtraction"] = new CurveCommandDefinition(iniSection);
        }

        /// <summary>
        /// Records an error if the name was already defined, then always installs the built-in
        /// command, so the built-in definition wins.
        /// </summary>
        private void CheckAndAddHardcodedCommand(string name, CommandDefinition definition)
        {
            if (_commands.ContainsKey(name))
            {
                _loadErrors.Add(string.Format(CultureInfo.InvariantCulture, "The command '{0}' is reserved and cannot be redefied", name));
            }
            _commands[name] = definition;
        }

        private void InitializeHardcodedCommands()
        {
            CheckAndAddHardcodedCommand("PARAM", new ParamCommand());
            CheckAndAddHardcodedCommand("CURVE", new CurveCommandProxy());
            CheckAndAddHardcodedCommand("INJECTTYPE", new InjectTypeCommand());
            CheckAndAddHardcodedCommand("RUNDATA", new RunDataCommand());
            CheckAndAddHardcodedCommand("CYCLEDATA", new CycleDataCommand());
            CheckAndAddHardcodedCommand("CURVEDATA", new CurveDataCommand());
            CheckAndAddHardcodedCommand("INJECTIONDATA", new InjectionDataCommand());
            CheckAndAddHardcodedCommand("NOTIFY", new NotifyCommand());
            CheckAndAddHardcodedCommand("STATUSMSG", new StatusMsgCommand());
            CheckAndAddHardcodedCommand("CALLBACK", new CallBackCommandDefinition());
            CheckAndAddHardcodedCommand("SHELL", new ShellCommand());
            CheckAndAddHardcodedCommand("SIMULATE", new SimulateCommand());
            CheckAndAddHardcodedCommand("ReadDip", new ReadDipCommand());
            CheckAndAddHardcodedCommand("OPTIONS", new OptionsCommand());
            CheckAndAddHardcodedCommand("REFRESHRUN", new RefreshRunCommand());
            CheckAndAddHardcodedCommand("SHOWCOMMANDNAME", new CommandNameCommand(show: true));
            CheckAndAddHardcodedCommand("HIDECOMMANDNAME", new CommandNameCommand(show: false));
            CheckAndAddHardcodedCommand("INJECTID", new PrerunErrorCommand("INJECTID", string.Format(CultureInfo.InvariantCulture, "Use {0} instead of INJECTID", "INJECTTYPE")));
            CheckAndAddHardcodedCommand("KEYWORD", new PrerunErrorCommand("KEYWORD", string.Format(CultureInfo.InvariantCulture, "Use {0} instead of KEYWORD", "CYCLEDATA")));

            // DETECTION and FLOW cannot be built in. They must come from the files, and only their
            // presence is checked here, plus the Main block for DETECTION.
            CommandDefinitionBase detection;
            if (_commands.TryGetValue("DETECTION", out detection))
            {
                ValidateDetectionCommand(detection);
            }
            else
            {
                _loadErrors.Add(string.Format(CultureInfo.InvariantCulture, "The command '{0}' must be defined", "DETECTION"));
            }

            if (!_commands.ContainsKey("FLOW"))
            {
                _loadErrors.Add(string.Format(CultureInfo.InvariantCulture, "The command '{0}' must be defined", "FLOW"));
            }
            // These are registered after the DETECTION and FLOW checks. The order does not affect
            // the outcome, because each call only checks whether the name is already present.
            CheckAndAddHardcodedCommand("MODE", new ModeCommand());
            CheckAndAddHardcodedCommand("RPOINT", new RPointCommand());
            CheckAndAddHardcodedCommand("RPOFS", new RpOfsCommand());
            CheckAndAddHardcodedCommand("RPOFSVOL", new RpOfsVolCommand());
            CheckAndAddHardcodedCommand("RPWAIT", new RpWaitCommand());
        }

        private void ValidateDetectionCommand(CommandDefinitionBase detection)
        {
            if (!detection.IsCommandAllowedIn(CommandBlockTypes.Main))
            {
                _loadErrors.Add(string.Format(CultureInfo.InvariantCulture, "Bad '{0}' definition, requires \"Main=Yes\"", "DETECTION"));
            }
        }

        /// <summary>
        /// A bad value throws. The caller turns the exception into a load error, and the default
        /// single needle stays in place.
        /// </summary>
        private void LoadNeedleConfiguration(IniSection section)
        {
            var needleCount = section.GetInt("Needles");
            if (needleCount <= 0 || needleCount > 12)
            {
                throw new IniFileException(section.SectionName, "Needles", "Invalid number of needles, valid range: 1 - 12");
            }

            var needleOffset = section.GetInt("Spacing");
            if (needleOffset <= 0 || needleOffset > 10000)
            {
                throw new IniFileException(section.SectionName, "Spacing", "Invalid needle spacing, valid range: 1 - 10000");
            }

            this.Needles = new MultiNeedle(numberOfNeedles: needleCount, needleSpacing: needleOffset);
            // Runs only after both values are valid. Any extra key in the section is reported from
            // here.
            section.CheckForUnusedKeys();
        }

        /// <summary>
        /// Parses one ini source into the maps. A failure in one section is recorded and the next
        /// section is still processed. Defining the same section in a later file overrides the
        /// earlier definition.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void LoadIniFile(TextReader iniFileStream)
        {
            if (IsFinalized)
            {
                throw new InvalidOperationException("The command definition has been finalized and cannot be modified");
            }

            var ini = new IniFile(iniFileStream);
            // Keep track off errors
            _loadErrors.AddRange(ini.LoadErrors);

            // Parse sections
            foreach (IniSection section in ini.Sections)
            {
                CommandDefinitionBase c;
                try
                {
                    // Names that contain a space or tab are configuration sections, not commands.
                    // Unknown ones are skipped without an error. The tray, Ifc and needle sections
                    // are read further down in this method.
                    if (section.SectionName.IndexOfAny(Common.WhiteSpaceArray) != -1)
                    {
                        if (section.SectionName.Equals("Rack Trays", StringComparison.OrdinalIgnoreCase))
                        {
                            RackTraysSetup = new RackTraySetup(section);
                        }
                        else if (section.SectionName.Equals("Sensorgram Filter", StringComparison.OrdinalIgnoreCase))
                        {
                            // The filter, time-alignment and despiker objects are loaded in place.
                            // A CreateCopy made earlier shares these objects and sees the change.
                            this.SensorgramFilter.Load(section);
                        }
                        else if (section.SectionName.Equals("Sensorgram Time Alignment", StringComparison.OrdinalIgnoreCase))
                        {
                            this.SensorgramTimeAligner.Load(section);
                        }
                        else if (section.SectionName.Equals("Sensorgram Despiker", StringComparison.OrdinalIgnoreCase))
                        {
                            this.SensorgramDespiker.Load(section);
                        }
                        continue;
                    }

                    // This exact-name test must come before the general "Curve:" prefix test, or
                    // the raw sensorgram would be parsed as a plain curve.
                    if (section.SectionName.Equals("Curve:RawSensorgram", StringComparison.OrdinalIgnoreCase))
                    {
                        c = new RawSensorgramCurveCommand(section);
                    }
                    else if (section.SectionName.StartsWith("Curve:", StringComparison.OrdinalIgnoreCase))
                    {
                        c = new CurveCommandDefinition(section);
                    }
                    else if (section.SectionName.StartsWith("DipCurve:", StringComparison.OrdinalIgnoreCase))
                    {
                        c = new DipCurveCommandDefinition(section);
                    }
                    else if (section.SectionName.Equals("FLOW", StringComparison.OrdinalIgnoreCase))
                    {
                        c = new FlowCommand(section);
                    }
                    else if (section.SectionName.Equals("BUFFER", StringComparison.OrdinalIgnoreCase))
                    {
                        c = new BufferCommand(section);
                    }
                    else
                    {
                        c = new CommandDefinition(section);
                    }
                }
                catch (Exception ex)
                {
                    _loadErrors.Add(ex.Message);
                    continue;
                }

                var curveCommand = c as CurveCommandDefinition;
                // Dip curves derive from the curve definition but are stored as commands, not in
                // the curve map.
                if (curveCommand != null && !(c is DipCurveCommandDefinition))
                {
                    _curveCommands[c.Name] = curveCommand;
                }
                else
                {
                    _commands[c.Name] = c;
                }
            }

            // These sections share one try block. If the Change Tray section throws, Return Tray,
            // Ifc and Needle Config are not read from this file.
            try
            {
                if (ini.TryGetSection("Change Tray", out IniSection iniSection))
                {
                    _changeTrayCommand = new ChangeTrayCommand(iniSection);
                    _commands["ChangeTray"] = _changeTrayCommand;
                }
                if (ini.TryGetSection("Return Tray", out iniSection))
                {
                    _returnTrayCommand = new ReturnTrayCommand(iniSection);
                    _commands["ReturnTray"] = _returnTrayCommand;
                }
                if (ini.TryGetSection("Ifc Config", out iniSection))
                {
                    Ifc = new Ifc(iniSection);
                    // Dead volumes are read only together with an Ifc Config section in the same
                    // file, because they load into the Ifc that was just created.
                    if (ini.TryGetSection("Ifc Dead Volumes", out iniSection))
                    {
                        Ifc.LoadFlowPathVolumeOffsetsDefinition(iniSection);
                    }
                }

                if (ini.TryGetSection("Needle Config", out iniSection))
                {
                    LoadNeedleConfiguration(iniSection);
                }
            }
            catch (Exception ex)
            {
                _loadErrors.Add(ex.Message);
            }

            // Runs after the commands from this file are registered, so formulas can refer to
            // them. Commands that arrive in a later file are not yet known here, so their formulas
            // report an error.
            LoadRuntimeAndBufferEstimationFormulas(ini);
        }

        /// <summary>
        /// Special formulas have no command behind them, so they are parsed with zero arguments and
        /// no option characters.
        /// </summary>
        private void PopulateSpecialRuntimeAndBufferEstimationFormula(string formulaName, IniSection section)
        {
            try {
                _formulas[formulaName] = new CommandFormulas(section, 0, "");
            }
            catch (IniFileException ex) {
                _loadErrors.Add(ex.Message);
            }
        }

        private bool TryLoadSpecialRuntimeAndBufferEstimationFormula(string formulaName, IniSection section)
        {
            if (formulaName.Equals("Wait4Temp", StringComparison.OrdinalIgnoreCase) ||
                formulaName.Equals("AProg", StringComparison.OrdinalIgnoreCase) ||
                formulaName.Equals("MethPrep", StringComparison.OrdinalIgnoreCase) ||
                formulaName.Equals("MethEnd", StringComparison.OrdinalIgnoreCase))
            {
                PopulateSpecialRuntimeAndBufferEstimationFormula(formulaName, section);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A section named "&lt;command&gt; Formulas" is attached to that command. For example,
        /// "[FLOW Formulas]" attaches to FLOW, because the suffix is removed and the rest is
        /// trimmed.
        /// </summary>
        internal void LoadRuntimeAndBufferEstimationFormulas(IniFile ini)
        {
            foreach (IniSection section in ini.Sections)
            {
                if (section.SectionName.EndsWith(FormulasSectionSuffix, StringComparison.OrdinalIgnoreCase))
                {
                    string commandName = section.SectionName.Substring(0, section.SectionName.Length - FormulasSectionSuffix.Length).Trim();
                    CommandDefinitionBase command;
                    if (!_commands.TryGetValue(commandName, out command))
                    {
                        if (!TryLoadSpecialRuntimeAndBufferEstimationFormula(commandName, section))
                        {
                            _loadErrors.Add(string.Format(CultureInfo.InvariantCulture, "Command formula '[{0}]' defined without the corresponding '[{1}]' command definition.", section.SectionName, commandName));
                        }
                    }
                    else
                    {
                        // Even when a command with one of the special names exists, the section is
                        // also stored as a special formula before it is attached to the command.
                        TryLoadSpecialRuntimeAndBufferEstimationFormula(commandName, section);
                        try
                        {
                            var commandFormulas = new CommandFormulas(section, command.ArgumentCount, command.Options.AllOptionCharacters);
                            command.RuntimeAndBufferConsumptionFormulas = commandFormulas;
                        }
                        catch (IniFileException ex)
                        {
                            _loadErrors.Add(ex.Message);
                        }
                    }                    
                }
            }
        }

        private void LoadIniFile(string iniFileName)
        {
            // Files are read as Windows-1252, not UTF-8, so non-ASCII bytes decode with that code
            // page.
            using (var sr = new StreamReader(iniFileName, Encoding.GetEncoding(1252)))
            {
                LoadIniFile(sr);
            }
        }

        bool ICommandManagerInternals.TryGetCommand(String commandName, out CommandDefinitionBase command)
        {
            return _commands.TryGetValue(commandName, out command);
        }

        bool ICommandManagerInternals.TryGetCurveCommand(String commandName, out CurveCommandDefinition command)
        {
            return _curveCommands.TryGetValue(commandName, out command);
        }

        bool ICommandManagerInternals.TryGetRuntimeAndBufferFormula(String formulaName, out CommandFormulas formula)
        {
            return _formulas.TryGetValue(formulaName, out formula);
        }

        IEnumerable<String> ICommandManagerInternals.GetCommands(CommandBlockTypes forCommandBlock)
        {
            // Only commands from the ini files are listed, and only if they are allowed in every
            // flag requested in forCommandBlock.
            return _commands.Values
                .Where(c => c.IsCmdIniCommand && ((c.AllowedIn & forCommandBlock) == forCommandBlock))
                .OrderBy(c => c.Name)
                .Select(c => c.Name);
        }
    }
}
