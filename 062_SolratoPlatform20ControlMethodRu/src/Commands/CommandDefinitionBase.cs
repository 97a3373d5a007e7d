/*
 * Describes one method-script command and turns script lines into instrument commands. The command
 * is either built in code or loaded from an INI section. Loading runs in a fixed order: arguments
 * (PRM1, PRM2, …), options (FLAG1, …) with their `X_DEFAULT` values, the command alias, then
 * TriggersMethPrep. After that every key not yet read is handled: listed keys are ignored,
 * `_VALUE` replacement keys are accepted only for alias commands, and anything else is rejected.
 * The alias checks read Arguments, Options and the signal and time flags, so those must be set
 * before the alias is loaded. At parse time TryParseAndFillCommandParam checks each option and
 * positional token against these definitions through Prerun and adds it to the InstrumentCommand.
 */
namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region using's

    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
    using Solrato.Platform20.Control.MethodRun.InternalExceptions;
    using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

    #endregion

    internal class CommandDefinitionBase
    {
        #region PROPERTIES
        public string Name { get; protected set; }
        /// <summary>
        /// Counts the defined positional arguments; with VarArgs a script line may still supply
        /// more tokens than this, because the last definition is reused.
        /// </summary>
        public int ArgumentCount => Arguments.Count;
        public CommandBlockTypes AllowedIn => AllowedInCommandBlocks;
        public OptionDefinitionsCollection Options { get; private set; }


        private string _commandAlias;
        public string CommandAlias { get => _commandAlias; protected set => _commandAlias = value; }
        /// <summary>
        /// An alias made only of blank lines leaves _commandAlias null, so this stays false even
        /// though a CmdAlias key was present.
        /// </summary>
        public bool IsCommandAliasUsed => !string.IsNullOrEmpty(_commandAlias);

        private bool _useSignalFlag;
        public bool UseSignalFlag { get => _useSignalFlag; protected set => _useSignalFlag = value; }

        private bool _useTimeControl;
        public bool UseTimeControl { get => _useTimeControl; protected set => _useTimeControl = value; }

        private bool _allowUseOfTimeReferencePoint;
        public bool AllowUseOfTimeReferencePoint { get => _allowUseOfTimeReferencePoint; protected set => _allowUseOfTimeReferencePoint = value; }

        private bool _hasVariableNumberOfArguments;
        public bool HasVariableNumberOfArguments { get => _hasVariableNumberOfArguments; protected set => _hasVariableNumberOfArguments = value; }

        public bool TriggersMethodPreparation { get; protected set; }

        public bool IsCmdIniCommand { get; protected set; }

        /// <summary>
        /// Created in the private constructor, so it is never null unless a caller assigns null
        /// afterwards.
        /// </summary>
        internal CommandFormulas RuntimeAndBufferConsumptionFormulas { get; set; }
        #endregion

        public bool IsCommandAllowedIn(CommandBlockTypes commandBlockType)
        {
            // A block type passes only when every bit it carries is also set in
            // AllowedInCommandBlocks. For example, AProg|SProg fails for a command narrowed to
            // AProg, and a zero value always passes because 0 & x == 0.
            return (commandBlockType & AllowedInCommandBlocks) == commandBlockType;
        }
        /// <summary>
        /// Allows all three block types by default; subclasses narrow this by reassigning it in
        /// their constructors.
        /// </summary>
        protected CommandBlockTypes AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg | CommandBlockTypes.Main;
        /// <summary>
        /// List order is the positional order: the definition from PRM1 is index 0, PRM2 is index
        /// 1, and so on.
        /// </summary>
        public List<ArgumentDefinitionBase> Arguments = new List<ArgumentDefinitionBase>();

        /// <summary>
        /// Both public-facing constructors chain here, so Options and
        /// RuntimeAndBufferConsumptionFormulas are always created before any loading reads them.
        /// </summary>
        private CommandDefinitionBase()
        {
            _allowUseOfTimeReferencePoint = false;
            Options = new OptionDefinitionsCollection();
            RuntimeAndBufferConsumptionFormulas = new CommandFormulas();
        }

        /// <summary>
        /// Path for commands defined in code: IsCmdIniCommand stays false, and
        /// TriggersMethodPreparation is false, unlike the INI default of true.
        /// </summary>
        internal CommandDefinitionBase(string commandName) : this()
        {
            Name = commandName;
            TriggersMethodPreparation = false;
        }


        #region PARSING/LOADING SECTION

        #region LOAD PROTOTYPE

        /// <summary>
        /// Loading runs inside the base constructor, before any subclass constructor body. Signal
        /// and time flags are therefore still false when the alias is checked here.
        /// </summary>
        internal CommandDefinitionBase(IniSection iniSection) : this()
        {
            LoadCommandDefinition(iniSection);
        }

        /// <summary>
        /// Scans PRM1, PRM2, … and stops at the first missing number, so a gap ends the list. For
        /// example, PRM1 and PRM3 without PRM2 load only one argument.
        /// </summary>
        private void LoadArguments(IniSection iniSection)
        {
            bool moreKeys = true;
            var prmnCounter = 1;
            while (moreKeys)
            {
                var keyName = $"PRM{prmnCounter}";
                if (iniSection.TryGetKeyValue(keyName, out var keyValue))
                {
                    try
                    {
                        Arguments.Add(ArgumentDefinitionBase.ParseAndCreate(keyValue));
                    }
                    catch (Exception exception)
                    {
                        // Wraps any parse failure with the section, key and raw value so the INI
                        // error points at the offending line.
                        throw new IniFileException(iniSection.SectionName, keyName, keyValue, exception.Message);
                    }
                }
                else
                {
                    moreKeys = false;
                }
                prmnCounter++;
            }
            // VarArgs defaults to false. It needs at least one argument because parsing reuses the
            // last definition for surplus tokens.
            _hasVariableNumberOfArguments = iniSection.GetBool("VarArgs", false);
            if (_hasVariableNumberOfArguments && (Arguments.Count <= 0))
            {
                throw new IniFileException(iniSection.SectionName, "VarArgs=true", "At least one parameter ('PRM1=xxx') must be defined to use variable number of arguments ('VarArgs=true')");
            }
        }

        /// <summary>
        /// Each FLAGn value is a flag character, an optional '!' marking the option exclusive, then
        /// the argument definition. For example, "X! def" gives flag 'X', exclusive, with "def"
        /// passed to ParseAndCreate.
        /// </summary>
        private void LoadOptions(IniSection iniSection)
        {
            bool moreKeys = true;
            var flagCounter = 1;
            while (moreKeys)
            {
                var keyName = $"FLAG{flagCounter}";
                if (iniSection.TryGetKeyValue(keyName, out var keyValue))
                {
                    keyValue = keyValue.Trim(Common.WhiteSpaceArray);
                    try
                    {
                        if (keyValue.Length < 1)
                            throw new IniFileSyntaxException("Missing option flag character");
                        var flagChar = keyValue[0];

                        bool isExclusive;
                        // The length check lets a lone flag character such as "X" through without
                        // indexing past the end; its definition text becomes empty.
                        if (keyValue.Length > 1 && keyValue[1] == '!')
                        {
                            isExclusive = true;
                            keyValue = keyValue.Substring(2);
                        }
                        else
                        {
                            isExclusive = false;
                            keyValue = keyValue.Substring(1);
                        }
                        keyValue = keyValue.Trim(Common.WhiteSpaceArray);
                        var option = new OptionDefinition(flagChar, ArgumentDefinitionBase.ParseAndCreate(keyValue), isExclusive);
                        Options.Add(option);
                    }
                    catch (Exception exception)
                    {
                        throw new IniFileException(iniSection.SectionName, keyName, keyValue, exception.Message);
                    }
                }
                else
                {
                    moreKeys = false;
                }
                flagCounter++;
            }
            // Defaults are read only after all flags are known. The key is the flag character plus
            // "_DEFAULT", for example "X_DEFAULT", and a blank value is rejected.
            foreach (var option in Options)
            {
                var defaultValueKey = $"{option.FlagChar}_DEFAULT";
                if (iniSection.TryGetKeyValue(defaultValueKey, out var defaultValue))
                {
                    if (string.IsNullOrWhiteSpace(defaultValue))
                    {
                        throw new IniFileException(iniSection.SectionName, defaultValueKey, defaultValue, "Empty/blank default values are not allowed");
                    }
                    option.DefaultValue = defaultValue;
                }

            }
        }

        /// <summary>
        /// Reads either a single CmdAlias key or numbered CmdAlias1, CmdAlias2, …; when CmdAlias
        /// exists, the numbered keys are not read here. All non-blank lines are joined with
        /// newlines. Then every option must appear in the alias and the time-parameter rules are
        /// enforced. Returns whether any alias key was found.
        /// </summary>
        private bool LoadCommandAlias(IniSection iniSection)
        {
            bool hasAlias = false;
            try
            {
                var builder = new StringBuilder();
                // These flags are passed by ref through every alias key, so the single-%?*T% rule
                // spans all numbered keys together.
                bool mustDefineTimeReference = false, usesTimeParam = false;
                var keyName = "CmdAlias";
                if (iniSection.TryGetKeyValue(keyName, out var keyValue))
                {
                    LoadAndAppendCmdAlias(keyName, keyValue, ref usesTimeParam, ref mustDefineTimeReference, ref builder);
                    hasAlias = true;
                }
                else
                {
                    int parameterCounter = 1;
                    keyName = $"CmdAlias{parameterCounter}";
                    while (iniSection.TryGetKeyValue(keyName, out keyValue))
                    {
                        LoadAndAppendCmdAlias(keyName, keyValue, ref usesTimeParam, ref mustDefineTimeReference, ref builder);
                        hasAlias = true;
                        parameterCounter++;
                        keyName = $"CmdAlias{parameterCounter}";
                    }
                }
                // Checks run only when at least one non-blank line survived; an all-blank alias
                // skips them.
                if (builder.Length > 0)
                {
                    _commandAlias = builder.ToString();

                    // Relies on the alias scan having set IsUsed on each option it referenced.
                    VerifyPresenceOfDefinedOptionsInCommandAlias(keyName);
                    if (usesTimeParam && !_useTimeControl)
                    {
                        throw new IniFileException("", keyName, "Time parameter definitions (%?T% or %?*T%) used for a command that does not support time control");
                    }
                    // A time-controlled command without an explicit time variable gets one
                    // inserted automatically; insertion fails for multi-line aliases, which then
                    // must declare it themselves.
                    if (!usesTimeParam && _useTimeControl && !TryInsertCommandAliasTimeControl())
                    {
                        throw new IniFileException("", keyName, "Time parameter definitions (%?T% or %?*T%) are missing alternatively declare 'TIME=No'.");
                    }
                }
            }
            catch (IniFileException ex)
            {
                // Inner alias errors are thrown with an empty section name; they are rethrown here
                // with the real section attached.
                throw new IniFileException(iniSection.SectionName, ex.KeyValue, ex.ErrorMessage);
            }
            // VarArgs and an alias cannot both be used, so this combination is rejected.
            if (hasAlias && _hasVariableNumberOfArguments)
            {
                throw new IniFileException(iniSection.SectionName, "VarArgs=true", "Variable number of arguments ('VarArgs=true') cannot be combined with 'CmdAlias='");
            }
            return hasAlias;
        }

        /// <summary>
        /// Only whole keys matching the fixed list are ignored. Reading the value takes the key out
        /// of the unused set that drives the loop in LoadCommandDefinition.
        /// </summary>
        private static bool ShouldKeyBeIgnored(IniSection section, string key)
        {
            if (!_acceptedButIgnoredKeysRegex.IsMatch(key)) return false;
            section.GetString(key);
            return true;
        }

        /// <summary>
        /// Order matters here: arguments and options must exist before LoadCommandAlias validates
        /// %PRMn% and flag variables against them. The unused-key sweep must come last so it sees
        /// only keys no earlier step consumed.
        /// </summary>
        internal void LoadCommandDefinition(IniSection iniSection)
        {
            IsCmdIniCommand = true;
            LoadArguments(iniSection);
            LoadOptions(iniSection);
            var hasCommandAlias = LoadCommandAlias(iniSection);
            TriggersMethodPreparation = iniSection.GetBool("TriggersMethPrep", true);

            // Each pass must consume the key or throw, otherwise the same key would be returned
            // again.
            while (iniSection.TryGetFirstUnusedKey(out var keyName))
            {
                if (!ShouldKeyBeIgnored(iniSection, keyName))
                {
                    if (keyName.EndsWith("_VALUE", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!hasCommandAlias)
                        {
                            iniSection.TryGetKeyValue(keyName, out var tempVal);
                            throw new IniFileException(iniSection.SectionName, keyName, tempVal, "Flag value replacements are only allowed when the command includes a 'CmdAlias=' definition");
                        }
                        // Strips the leading flag character and the "_VALUE" suffix. For example,
                        // "Cab_VALUE" (9 chars) gives Substring(1, 2) = "ab", which becomes the
                        // value to replace for flag 'C'.
                        var flagName = keyName.Substring(1, keyName.Length - "_VALUE".Length - 1);
                        LoadOptionValue(iniSection, keyName, flagName);
                    }
                    else
                    {
                        iniSection.TryGetKeyValue(keyName, out var tempVal);
                        throw new IniFileException(iniSection.SectionName, keyName, tempVal, "Unrecognized command definition key");
                    }
                }
            }
        }

        /// <summary>
        /// Every defined option must have been referenced in the alias as %-X% or %X%; the first
        /// one missing stops loading.
        /// </summary>
        private void VerifyPresenceOfDefinedOptionsInCommandAlias(string keyName)
        {
            foreach (var option in Options)
            {
                if (!option.IsUsed)
                {
                    throw new IniFileException("", keyName, $"Missing '%-{option.FlagChar}%' or '%{option.FlagChar}%'");
                }
            }
        }

        /// <summary>
        /// The flag is the key's first character in upper case; theValue is the text to replace and
        /// the key's value is its replacement. A second replacement for the same text is rejected.
        /// </summary>
        private void LoadOptionValue(IniSection iniSection, string key, string theValue)
        {
            char flag = char.ToUpperInvariant(key[0]);
            iniSection.TryGetKeyValue(key, out var keyValue);
            if (!Options.TryGet(flag, out var option))
                throw new IniFileException(iniSection.SectionName, key, keyValue, $"FLAG \"{flag}\" is not defined");
            if (!option.TryAddReplacementValue(theValue, keyValue))
                throw new IniFileException(iniSection.SectionName, key, keyValue, "Flag value has already been defined");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "The empty check in the switch statement is clearer than starting with a separate if statement with IsNullOrEmpty just to satisfy the CA")]
        private void LoadAndAppendCmdAlias(string keyName, string cmdAlias, ref bool usesTimeParameter, ref bool timeReferenceDefined, ref StringBuilder cmdAliasBuilder)
        {
            var lines = cmdAlias.Split(Common.NewLineInStringArray, StringSplitOptions.RemoveEmptyEntries);
            foreach (var rawLine in lines)
            {
                string line = rawLine.Trim(Common.WhiteSpaceArray);
                var match = Common.CommandAliasVaraibleRegex.Match(rawLine);
                while (match.Success)
                {
                    string name = match.Groups["name"].Value;
                    // Normalizes the variable's case in the stored alias, for example %prm1%
                    // becomes %PRM1%.
                    line = line.Replace(match.Value, match.Value.ToUpperInvariant());

                    if (name.StartsWith("PRM", StringComparison.OrdinalIgnoreCase))
                    {
                        if (Arguments.Count == 0)
                        {
                            throw new IniFileException("", keyName, cmdAlias, $"Invalid CmdAlias parameter variable \"{match.Value}\", No parameters defined for this command");
                        }
                        // A non-numeric suffix becomes -1. With two arguments, %PRM0%, %PRMx% and
                        // %PRM3% are all rejected, while %PRM1% and %PRM2% pass.
                        if (!int.TryParse(name.Substring(3), out var index))
                            index = -1;
                        if (index < 1 || index > Arguments.Count)
                        {
                            throw new IniFileException("", keyName, cmdAlias, $"Invalid CmdAlias parameter variable \"{match.Value}\", allowed parameter variable range: %PRM1% - %PRM{Arguments.Count}%");
                        }
                    }
                    else
                    {
                        name = name.ToUpperInvariant();
                        switch (name)
                        {
                            // An empty variable name is accepted without any check.
                            case "":
                                break;

                            // %?S% is valid only for commands whose UseSignalFlag was set before
                            // loading.
                            case "?S":
                                if (!_useSignalFlag)
                                {
                                    throw new IniFileException("", keyName, cmdAlias, "The signal go ahead parameter \"%?S%\" is defined without setting Signal=true for the command");
                                }
                                break;

                            case "?T":
                                usesTimeParameter = true;
                                break;

                            // %?*T% also counts as a time parameter, but it may appear only once
                            // across all alias lines and keys.
                            case "?*T":
                                usesTimeParameter = true;
                                if (timeReferenceDefined)
                                {
                                    throw new IniFileException("", keyName, cmdAlias, "The CmdAlias time reference parameter \"%?*T%\" is defined more than once");
                                }
                                timeReferenceDefined = true;
                                break;

                            default:
                                // "-X" refers to flag X and marks it used. A single-character name
                                // is also a flag. Any longer name must be an instrument directory
                                // alias.
                                if (name[0] == '-' && name.Length == 2)
                                {
                                    if (!Options.TryGet(name[1], out var option))
                                    {
                                        throw new IniFileException("", keyName, cmdAlias, $"The CmdAlias flag parameter \"{match.Value}\" is not supported");
                                    }
                                    option.IsUsed = true;
                                }
                                else
                                {
                                    if (name.Length > 1)
                                    {
                                        if (!IsInstrumentDirectoryAlias(name))
                                        { 
                                            throw new IniFileException("", keyName, $"The CmdAlias variable \"{match.Value}\" is not supported");
                                        }
                                    }
                                    else
                                    {
                                        if (!Options.TryGet(name[0], out var option))
                                        {
                                            throw new IniFileException("", keyName, cmdAlias, $"The CmdAlias flag parameter \"{match.Value}\" is not supported");
                                        }
                                        option.IsUsed = true;
                                    }
                                }
                                break;
                        }
                    }
                    match = match.NextMatch();
                }
                if (!string.IsNullOrWhiteSpace(line))
                {
                    if (cmdAliasBuilder.Length > 0)
                    {
                        cmdAliasBuilder.Append(Environment.NewLine);
                    }
                    cmdAliasBuilder.Append(line);
                }
            }
        }

        /// <summary>
        /// Case-insensitive lookup in a semicolon-separated list. Wrapping the name in % prevents
        /// partial matches, so "Dat" gives "%Dat%" and is not found, while "DATA" gives "%DATA%"
        /// and is found.
        /// </summary>
        internal static bool IsInstrumentDirectoryAlias(string name)
        {
            string match = $"%{name}%";
            const string names = "%Bin%;%Current%;%Data%;%Flash%;%Log%;%Modules%;%Persistent%;%Temp%;%Tmp%";
            if (names.IndexOf(match, StringComparison.OrdinalIgnoreCase) == -1) return false;

            return true;
        }

        /// <summary>
        /// Works only on a single-line alias. It inserts the time variable after the first word, so
        /// "MOVE a b" becomes "MOVE %?T% a b" and "MOVE" becomes "MOVE %?T%". It uses %?*T% instead
        /// when time reference points are allowed.
        /// </summary>
        private bool TryInsertCommandAliasTimeControl()
        {
            if (_commandAlias.IndexOf('\n') != -1)
            {
                return false;
            }
            var builder = new StringBuilder();
            var index = _commandAlias.IndexOfAny(Common.WhiteSpaceArray);
            if (index != -1)
            {
                builder.Append(_commandAlias.Substring(0, index));
            }
            else
            {
                builder.Append(_commandAlias);
            }
            if (_allowUseOfTimeReferencePoint)
            {
                builder.Append(" %?*T%");
            }
            else
            {
                builder.Append(" %?T%");
            }
            if (index != -1)
            {
                builder.Append(_commandAlias.Substring(index));
            }
            _commandAlias = builder.ToString();
            return true;
        }

        #endregion LOAD PROTOTYPE

        #region PARSE COMMAND

        /// <summary>
        /// Walks the remaining tokens. Options may appear anywhere; other tokens fill positional
        /// arguments in order. Each token is validated by its definition's Prerun before it is
        /// added to the command. An exclusive option forbids positional arguments; otherwise all
        /// defined arguments are required. The first problem returns false with errorMessage set.
        /// </summary>
        internal virtual bool TryParseAndFillCommandParam(StringParser parser, PrerunContext context, InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            string token;
            int argumentNo = 0;
            int paramNo = 0;
            string helpMessage = null;
            OptionDefinition exclusiveOption = null;
            char optionChar;

            // Shares the parser through the context before any Prerun call runs.
            context.Parser = parser;
            try
            {
                while (!parser.IsEndReached())
                {
                    if (parser.IsOption(out optionChar))
                    {
                        // This is an option
                        if (!Options.TryGet(optionChar, out var option))
                        {
                            errorMessage = new MdlErrorMessage(parser, $"Invalid option: -{optionChar}");
                            return false;
                        }
                        // An option with no following token is accepted only when its definition
                        // supports an empty argument.
                        if (!parser.TryGetCurrentToken(out token) && !option.IsEmptyArgumentSupported)
                        {
                            errorMessage = new MdlErrorMessage(parser, $"Missing argument for option: -{optionChar}");
                            return false;
                        }
                        if (!option.Argument.Prerun(token, context, ref helpMessage))
                        {
                            errorMessage = new MdlErrorMessage(parser, $"Option -{optionChar}, {helpMessage}");
                            return false;
                        }
                        // The option is stored under its upper-case character and added through
                        // AddOrReplace, so a repeated option does not fail here.
                        optionChar = char.ToUpperInvariant(optionChar);
                        if (option.IsExclusive)
                        {
                            exclusiveOption = option; // remember this, it's an error if we have arguments
                        }

                        command.Options.AddOrReplace(new Option(optionChar, token, parser.TokenStartCharIndex, option));
                    }
                    else
                    {
                        // This is a parameter
                        if (argumentNo >= Arguments.Count)
                        {
                            // Example with two definitions and VarArgs: tokens "a b c" validate
                            // "c" against Arguments[1]. paramNo keeps counting, so an error on it
                            // reads "Parameter 3".
                            if (_hasVariableNumberOfArguments)
                            {
                                argumentNo = Arguments.Count - 1; // this means the last parameter will be reused if there are parameters > of allowed
                            }
                            else
                            {
                                errorMessage = new MdlErrorMessage(parser, $"Too many parameters, expecting {Arguments.Count} parameter(s)");
                                return false;
                            }
                        }
                        if (!parser.TryGetNextToken(out token))
                        {
                            errorMessage = new MdlErrorMessage(parser, $"Internal error! missing parameter(s), expecting {Arguments.Count} parameter(s)");
                            return false;
                        }
                        if (!Arguments[argumentNo].Prerun(token, context, ref helpMessage))
                        {
                            errorMessage = new MdlErrorMessage(parser, $"Parameter {paramNo + 1}, {helpMessage}");
                            return false;
                        }

                        command.Arguments.Add(new Argument(token, parser.TokenStartCharIndex, Arguments[argumentNo]));

                        argumentNo++;
                        paramNo++;
                    }
                }
                // With an exclusive option, missing arguments are allowed but any positional token
                // is an error.
                if (exclusiveOption != null)
                {
                    if (argumentNo > 0)
                    {
                        errorMessage = new MdlErrorMessage(parser, $"No parameters are allowed when option '-{exclusiveOption.FlagChar}' is used");
                        return false;
                    }
                }
                else
                {
                    // Because argumentNo is reset to Count-1 and then incremented, VarArgs lines
                    // with surplus tokens still end with argumentNo equal to Count and pass this
                    // check.
                    if (argumentNo < Arguments.Count)
                    {
                        errorMessage = new MdlErrorMessage(parser.LineNumber, parser.CurrentCharIndex, $"Missing parameter(s), expecting {Arguments.Count} parameter(s)");
                        return false;
                    }
                }
            }
            catch (MdlSyntaxException exception)
            {
                // Syntax errors raised by the parser are turned into the same false-plus-message
                // result instead of propagating.
                errorMessage = exception.MdlErrorMessage;
                return false;
            }
            return true;
        }

        internal ArgumentDefinitionBase GetArgumentIndex(int index)
        {
            // Out-of-range indexes give null rather than throwing.
            if (index < 0 || index >= Arguments.Count)
                return null;
            return Arguments[index];
        }

        /// <summary>
        /// Keys accepted but not used by this loader, matched case-insensitively against the whole
        /// key because of \A and \z. For example, VOL12 and OVERHEADPREDIPA match, while VOL
        /// without digits does not.
        /// </summary>
        private static Regex _acceptedButIgnoredKeysRegex = new Regex(@"\A((OVERHEAD(PREDIP[AB]?|INJECTION[ABCDE]?|DEPOSITION|ELUTION|TARGET|FLANKING|WASH|MIX(SAMPLE|WITH|WITHPREDIP|SAMPLEPREDIP|POS)))|(VOL\d+)|10HZDISSTIME|TOTALVOLUME|AIMFORVOLUME|AIMFORTARGETRANGE|VOLUME|VOLUMEIFMIX|DEADVOLUME|ROUNDINGFACTOR|INJECTIONTIME[AB]?|UNUSABLEFLOWPATHS|(METHODBUILDERLIMIT\d+))\z", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// Default path: creates a plain InstrumentCommand for this definition and fills it from
        /// the remaining tokens.
        /// </summary>
        internal virtual bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            command = new InstrumentCommand(Name, parser.Line, this);
            return TryParseAndFillCommandParam(parser, context, command, ref errorMessage);
        }

        #endregion PARSE COMMAND

        #endregion PARSING/LOADING SECTION



    }
}
